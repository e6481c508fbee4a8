/*
 * Plots data against elapsed time in a chosen unit. Delai and Duree are stored in microseconds and
 * read or written in the current unit through the uniteToUs factor. Setting UniteTemps recomputes
 * that factor, raises change notifications for Delai and Duree (their values in the new unit
 * differ), and rebuilds the axis label. Incoming TIME messages carry milliseconds, which
 * Ms2UniteTemps converts to the current unit and writes to XValue.
 */
using System;
using System.Xml.Serialization;

namespace ChimPhySI.Model
{
    public enum UniteTemps
    {
        us,
        ms,
        s,
        min
    }
    public class Sketch_DefautTemps : Sketch
    {
        public Sketch_DefautTemps() : base("Temps", "Temps")
        {
            // UniteTemps must be set before Delai and Duree: until then uniteToUs is 0, so their
            // setters would store 0 and their getters would divide by zero.
            UniteTemps = UniteTemps.s;
            Continu = false;
            Delai = 1;
            OpenTime = true;
            // Stored as 1800 × 1,000,000 µs; switching the unit to min later makes Duree read 30.
            Duree = 1800;
            updateXLabel();
        }

        bool _continu;
        public string ContinuPropertyName = "Continu";
        public bool Continu
        {
            get { return _continu; }
            set { Set(ref _continu, value, ContinuPropertyName); }
        }

        bool _openTime;
        public string OpenTimePropertyName = "OpenTime";
        public bool OpenTime
        {
            get { return _openTime; }
            set { Set(ref _openTime, value, OpenTimePropertyName); }
        }

        long _delai;
        public string DelaiPropertyName = "Delai";
        public long Delai
        {
            // Integer division truncates: 1,500,000 µs read in seconds gives 1.
            get { return _delai / uniteToUs; }
            set { Set(ref _delai, uniteToUs * value, DelaiPropertyName); }
        }

        long _duree;
        public string DureePropertyName = "Duree";
        public long Duree
        {
            get { return _duree / uniteToUs; }
            set { Set(ref _duree, uniteToUs * value, DureePropertyName); }
        }

        UniteTemps _uniteTemps;
        public string UniteTempsPropertyName = "UniteTemps";
        public UniteTemps UniteTemps
        {
            get { return _uniteTemps; }
            set { 
                Set(ref _uniteTemps, value, UniteTempsPropertyName);
                switch (_uniteTemps)
                {
                    case UniteTemps.us:
                        uniteToUs = 1;
                        break;
                    case UniteTemps.ms:
                        uniteToUs = 1000;
                        break;
                    case UniteTemps.s:
                        uniteToUs = 1000000;
                        break;
                    case UniteTemps.min:
                        uniteToUs = 60000000;
                        break;
                }
                RaisePropertyChanged(DelaiPropertyName);
                RaisePropertyChanged(DureePropertyName);
                updateXLabel();
            }
        }
        /// <summary>
        /// Microseconds per current unit; 0 until UniteTemps is first assigned.
        /// </summary>
        long uniteToUs;

        /// <summary>
        /// The ms case matches no branch and keeps the input value; for example, 2500 ms gives 2.5
        /// in s and about 0.0417 in min. The result is also written to XValue.
        /// </summary>
        public double Ms2UniteTemps(long ms)
        {
            double res = ms;
            switch (UniteTemps)
            {
                
                case UniteTemps.us:
                    res = (double)ms * 1000;
                    break;
                
                case UniteTemps.s:
                    res = (double)ms / 1000;
                    break;
                case UniteTemps.min:
                    res = (double)ms / 60000;
                    break;
                
            }
            XValue = res;
            return res;
        }
        private void updateXLabel()
        {
            
            string temp = "t (";
            switch (UniteTemps)
            {
                case UniteTemps.us:
                    temp += "us" ;
                    break;
                case UniteTemps.ms:
                    temp += "ms";
                    break;
                case UniteTemps.s:
                    temp += "s";
                    break;
                case UniteTemps.min:
                    temp += "min";
                    break;
            }
            temp += ")";
            // The label always reads "t (unit)", such as "t (s)".
            XLabel = temp;
        }

        /// <summary>
        /// Expects colon-separated messages whose second field is DATA, third is TIME and fourth is
        /// an integer count of milliseconds.
        /// </summary>
        public override void ParseInputData(string data)
        {
            string[] vars = data.Split(':');
            switch (vars[1])
            {
                case "DATA":
                    if (vars[2] == "TIME")
                    {
                        int time = 0;
                        // If parsing fails, the time is left as it was.
                        if (int.TryParse(vars[3], out time))
                            Ms2UniteTemps(time);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
