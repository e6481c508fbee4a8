/*
 * Manages the acquisition log on the save page. The log path comes from the settings, and incoming
 * OpenLog and WriteLog messages restart and extend that file. When SaveToDisk is on, each WriteLog
 * line also goes to a second file under ApplicationData, which is deleted whenever the page loads.
 * Commands let the user pick another log file, copy the log elsewhere, or write a Python plotting
 * script beside a copy of the log.
 */
using Arduino;
using Device;
using GalaSoft.MvvmLight.Command;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ChimPhySI.ViewModel
{
    #region Classe PageSauvegardeViewModel
    /// <summary>
    /// Classe : Traite les demandes et réponses sur la page Sauvegarde
    /// </summary>
    public class PageSauvegardeViewModel : PageBaseViewModel
    {
        #region Attributs & Propriétés

        // Liens avec les éléments
        private string _logFilePath = string.Empty;
        public string LogFilePath
        {
            get { return _logFilePath; }
            set { Set(ref _logFilePath, value); }
        }
        public string LogFilePathPropertyName  = "LogFilePath";

        // Liens avec les éléments
        private bool saveToDisk;
        public bool SaveToDisk
        {
            get { return saveToDisk; }
            set { Set(ref saveToDisk, value); }
        }
        public string SaveToDiskPropertyName = "SaveToDisk";

        // Liens avec les éléments
        private string saveFilePath = string.Empty;
        public string SaveFilePath
        {
            get { return saveFilePath; }
            set { Set(ref saveFilePath, value); }
        }
        public string SaveFilePathPropertyName  = "SaveFilePath";

        #endregion
        #region constructeurs
        /// <summary>
        /// Initialise une nouvelle instance de la classe PageSauvegardeViewModel
        /// </summary>
        public PageSauvegardeViewModel() : base(CIBLE.PageSauvegarde)
        {
            // Falls back to ChimPhySI_Log.txt in the user's Personal folder when no log path is stored.
            LogFilePath = Properties.Settings.Default.LogFilePath;
            if(string.IsNullOrEmpty(LogFilePath))
            {
                LogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ChimPhySI_Log.txt");
            }

            SaveToDisk = Properties.Settings.Default.SaveToDisk;
            // The second file's name comes from the SaveToDiskName setting and it sits in
            // ApplicationData; unlike the log path, no command here changes it.
            SaveFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Properties.Settings.Default.SaveToDiskName);

        }
        public override void OnLoaded()
        {
            base.OnLoaded();
            // Each load removes the previous second copy, so it holds only WriteLog lines received
            // since the page was last loaded, while SaveToDisk was on.
            if (File.Exists(SaveFilePath))
            {
                File.Delete(SaveFilePath);
            }
        }
        #endregion

        #region Fonctions
        protected override void traiteMessage(Message message)
        {
            switch (message.Action)
            {
                case ACTION.OpenLog:
                    // OpenLog starts the log afresh: the old file is deleted, and the append-mode
                    // writer creates an empty one. A non-empty Msg becomes its first line, while a
                    // null or empty Msg leaves the file empty.
                    if (File.Exists(LogFilePath))
                    {
                        File.Delete(LogFilePath);
                    }
                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                    {
                        if (!string.IsNullOrEmpty(message.Msg))
                        {
                            sw.WriteLine(message.Msg);
                        }
                    }
                    break;
                case ACTION.WriteLog:
                    // Opens, appends one line and closes the file for each message, so every line
                    // is on disk once the call returns; a null Msg writes an empty line.
                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                    {
                        sw.WriteLine(message.Msg);
                    }
                    // The second copy is written only while SaveToDisk is on; lines received while
                    // it is off are not added later.
                    if (saveToDisk)
                    {
                        using (StreamWriter sw = new StreamWriter(saveFilePath, true))
                        {
                            sw.WriteLine(message.Msg);
                        }
                    }
                    break;
                case ACTION.SaveLog:
                    // A SaveLog message opens the same save dialog as the SauvegarderLogFile
                    // button.
                    executeSauvegarderLogFile();
                    break;
                // ResetLog changes nothing here.
                case ACTION.ResetLog:
                    break;
            }
        }

        private RelayCommand executeModifierLogFilePathImpl;
        private RelayCommand executeSauvegarderLogFileImpl;
        private RelayCommand executeCreerPythonFileImpl;
        public ICommand ModifierLogFilePath
        {
            get { return executeModifierLogFilePathImpl; }
        }
        public ICommand SauvegarderLogFile
        {
            get { return executeSauvegarderLogFileImpl; }
        }
        public ICommand CreerPythonFile
        {
            get { return executeCreerPythonFileImpl; }
        }
        /// <summary>
        /// Builds the three commands behind the properties above; they are null until this runs.
        /// </summary>
        protected override void initCommands()
        {
            executeModifierLogFilePathImpl = new RelayCommand(executeModifierLogFilePath);
            executeSauvegarderLogFileImpl = new RelayCommand(executeSauvegarderLogFile);
            executeCreerPythonFileImpl = new RelayCommand(executeCreerPythonFile);
        }




        /// <summary>
        /// Demande à modifier le fichier de log
        /// </summary>
        private void executeModifierLogFilePath()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Multiselect = false;
            // ShowDialog returns null or false when the user cancels, so the path changes only on
            // true.
            bool? DialogOK = dlg.ShowDialog();
            if (DialogOK == true)
            {
                LogFilePath = dlg.FileName;
                // Saving the setting makes the constructor pick this path on the next start.
                Properties.Settings.Default.LogFilePath = LogFilePath;
                Properties.Settings.Default.Save();
            }
        }
        private void executeSauvegarderLogFile()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            // The dialog opens with the current log path as the proposed name; nothing happens if
            // it is cancelled.
            dlg.FileName = LogFilePath;
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Fichier texte (.txt)|*.txt";
            bool? DialogOK = dlg.ShowDialog();
            if (DialogOK == true)
            {
                string filename = dlg.FileName;
                // Overwrites an existing target.
                if (File.Exists(LogFilePath))
                    File.Copy(LogFilePath, filename, true);
                else
                    MessageBox.Show("Le fichier de données : " + LogFilePath + " n'existe pas !");
            }
            
        }
        private void executeCreerPythonFile()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = LogFilePath;
            dlg.DefaultExt = ".py";
            dlg.Filter = "Fichier script python (.py)|*.py";
            bool? DialogOK = dlg.ShowDialog();
            if (DialogOK == true)
            {
                string filename = dlg.FileName;
                // SafeFileName is the name without its folder, so the script opens the data file
                // by a relative name and finds it only when run with that folder as working
                // directory.
                string dataFile = dlg.SafeFileName.Replace(".py", "_Data.txt");
                if(File.Exists(LogFilePath))
                {
                    // For "C:\tp\essai.py" the data goes to "C:\tp\essai_Data.txt", beside the
                    // script, under the name the script opens.
                    File.Copy(LogFilePath, Path.Combine(Path.GetDirectoryName(filename), dataFile), true);
                    // The script is written only after the data copy succeeds, since a failing
                    // File.Copy throws before this call.
                    createPythonFile(filename, dataFile);
                }
                else
                {
                    MessageBox.Show("Le fichier de données : " + LogFilePath + " n'existe pas !");
                }
                
            }
        }

        /// <summary>
        /// Crée un fichier python
        /// </summary>
        private void createPythonFile(string fileName, string dataFile)
        {
            // Overwrites any existing file of that name; the script header holds the data file
            // name and the current time.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.WriteLine("# -*- coding: utf-8 -*-");
                sw.WriteLine("\"\"\"");
                sw.WriteLine("Exploitation acquisition arduino : " + dataFile);
                sw.WriteLine(DateTime.Now.ToShortTimeString());
                sw.WriteLine("\"\"\"");
                sw.WriteLine("");
                sw.WriteLine("from math import*");
                sw.WriteLine("import matplotlib.pyplot as plt");
                sw.WriteLine("");
                sw.WriteLine("fichier = open('" + dataFile + "')");
                sw.WriteLine("lignes = fichier.readlines()");
                sw.WriteLine("fichier.close()");
                sw.WriteLine("");
                sw.WriteLine("Temps=[]");
                sw.WriteLine("Data=[]");
                sw.WriteLine("Label=[]");
                sw.WriteLine("first = True");
                sw.WriteLine("nbData=0");
                // In the generated script, each line has its commas made points and DATA: removed
                // before it is split on ':'. Field 1 is a time divided by 1000, then names and
                // values alternate.
                sw.WriteLine("for ligne in lignes :");
                sw.WriteLine("\tligne = ligne.replace(',', '.')");
                sw.WriteLine("\tligne = ligne.replace('DATA:', '')");
                // The C# '\\n' writes \n into the Python source, so the newline ending each line
                // is removed before splitting.
                sw.WriteLine("\tligne = ligne.replace('\\n', '')");
                sw.WriteLine("\tls = ligne.split(':')");
                sw.WriteLine("\tif first :");
                sw.WriteLine("\t\tfirst = False");
                // Only the first line sets the series count and names, so every line must share
                // its layout. For 'A:1500:T:21.5:P:1013', six fields give nbData = 6/2 - 1 = 2,
                // labels T and P, values 21.5 and 1013, and a time of 1.5 s.
                sw.WriteLine("\t\tnbData = int(len(ls)/2 - 1)");
                sw.WriteLine("\t\tfor j in range(nbData):");
                sw.WriteLine("\t\t\tLabel.append(ls[2*j + 2])");
                sw.WriteLine("\t\t\tData.append([])");
                sw.WriteLine("\tTemps.append(float(ls[1])/1000)");
                sw.WriteLine("\tfor j in range(nbData):");
                sw.WriteLine("\t\tData[j].append(float(ls[2*j+3]))");
                sw.WriteLine("");
                sw.WriteLine("for j in range(nbData):");
                sw.WriteLine("\tplt.plot(Temps, Data[j], label=Label[j])");
                sw.WriteLine("plt.xlabel('Temps (s)')");
                sw.WriteLine("plt.legend()");
                sw.WriteLine("plt.show()");
                sw.WriteLine("");
                sw.WriteLine("print('Temps contient : le temps(en s)')");
                sw.WriteLine("for j in range(nbData):");
                sw.WriteLine("\tprint('Data[' + str(j) + '] contient : ' + Label[j])");
            }
            
        }
        #endregion

    }
    #endregion
}
