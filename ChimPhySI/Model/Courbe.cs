/*
 * Holds plotted data. Point is an (X, Y) pair whose setters raise change notifications through
 * Set. Courbe gathers Points in an observable collection, along with a colour, a legend and an ID.
 * New points go in through Add, so a bound view hears of each point as it is appended.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ChimPhySI.Model
{
    #region Point
    public class Point : ObservableObject
    {
        #region attributs et propriétés
        public Point() { }
        public Point(double x, double y)
        {
            _x = x;
            _y = y;
        }
        private double _x;
        public const string XPropertyName = "X";
        public double X
        {
            get { return _x; }
            set { Set(ref _x, value, XPropertyName); }
        }

        private double _y;
        public const string YPropertyName = "Y";
        public double Y
        {
            get { return _y; }
            set { Set(ref _y, value, YPropertyName); }
        }
        #endregion attributs et propriétés
    }
    #endregion Point

    #region Courbe
    public class Courbe : ObservableObject
    {
        #region attributs et propriétés
        public Courbe()
        {
            curve = new ObservableCollection<Model.Point>();
        }
        public void Add(double x, double y)
        {
            // Does nothing once Curve has been set to null; otherwise the point goes into
            // whichever collection Curve holds now.
            if (curve != null) curve.Add(new Point(x, y));
        }

        private ObservableCollection<Point> curve;
        public ObservableCollection<Point> Curve
        {
            get { return curve; }
            set { curve = value; }
        }
        public Color Color { get; set; }
        public string Legende { get; set; }
        public string ID { get; set; }
        #endregion attributs et propriétés

    }
    #endregion Courbe

}
