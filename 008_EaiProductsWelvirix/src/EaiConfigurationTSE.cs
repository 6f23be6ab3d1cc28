/*
 * Moves user data into place on a shared terminal server and points the settings at it. The
 * constructor stores the origin and destination folders and three flags, and opens a settings
 * store under the user's roaming application data. ValideData then does all the work in one pass.
 * It strips the data-folder key from the executable's configuration file and copies the common
 * data folder to the chosen target. It then writes the new data folder and the two terminal-server
 * flags to the settings store, copies the old database when asked, and writes a short log to the
 * temporary folder.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Sage.Common.Tools.Configuration;
using Ubiquis.Kernel.IO;
using Microsoft.Win32;
using Ubiquis.Kernel.Core;

namespace Eai.Products.Welvirix
{
    public class EaiConfigurationTSE
    {
        private UbiApplicationSettings _settings;
        private string _cheminDestination;
        private string _cheminOrigine;
        private bool _neverAsk;
        private bool _oldDatabase;
        private bool _multiUserData;
        string _fileSageConfig = "";
        public string CheminDestination
        {
            get { return _cheminDestination;} set { _cheminDestination = value; }
        }
        public string CheminOrigine
        {
            get { return _cheminOrigine; } set { _cheminOrigine = value; }
        }
        public bool NeverAsk
        {
            get { return _neverAsk; } set { _neverAsk = value; }
        }
        public bool OldDatabase            
        {
            get { return _oldDatabase; } set { _oldDatabase = value; }
        }
        public bool MultiUserData           
        {
            get { return _multiUserData;} set { _multiUserData = value; }
        }
        //multi user data
        public EaiConfigurationTSE(string cheminOrigine, string cheminDst, bool multiUserData,bool neverAsk,bool oldDatabase)
        {
            _cheminOrigine = cheminOrigine;_cheminDestination = cheminDst;
            _multiUserData = multiUserData;_neverAsk = neverAsk;_oldDatabase = oldDatabase;
            // The settings file sits in the roaming application data folder, so each user has
            // their own.
            _fileSageConfig = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Sage\\generic Application";//应用文件夹路径

            _settings = new UbiApplicationSettings(_fileSageConfig);
        }
        public void ValideData()
        {
            // Configure application                                                

            System.String applicationName = System.Windows.Forms.Application.ProductName;//获取可读取的产品名称

            // The App Paths default value is the executable's full path; appending ".Config" gives
            // its configuration file.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + applicationName + @".exe");//注册表查询信息
            string cheminSageSdExe = key.GetValue("") + ".Config";//查询SD.exe.config路径 对应注册表
            key.Close();

          

            string tempConfigSd = System.IO.Path.GetTempFileName();
            string line;
            // Copies every line that does not contain Application.DataFolder into a temporary
            // file, so all such lines are gone from the rewritten configuration.
            using (System.IO.StreamReader sReader = new System.IO.StreamReader(cheminSageSdExe))//读取SD.exe.config
            {
                using (System.IO.StreamWriter sWriter = new System.IO.StreamWriter(tempConfigSd))
                {
                    while ((line = sReader.ReadLine()) != null)
                    {
                        System.Console.WriteLine(line);
                        if (line.IndexOf("Application.DataFolder") == -1)
                        {
                            sWriter.WriteLine(line);
                        }
                    }
                    sWriter.Close();
                }
                sReader.Close();
            }
            try
            {
                // The original is overwritten in one step, so it stays in place if the copy fails.
                // A failure here is only written to the console, and the method carries on.
                File.Copy(tempConfigSd, cheminSageSdExe, true);
            }
            catch (Exception e) { System.Console.WriteLine(e.Message); }


            #region multi

            string sdLog = System.IO.Path.GetTempPath() + @"\SD.Log";
            string textLog = "Settings:" + _fileSageConfig + "\n";                        
            string CompanyName = @"Sage\Direct";
            string CommonApplicationData = null;
            // The running product's company name picks both the source subfolder under the
            // machine-wide application data folder and the default relative data folder name.
            if (System.Windows.Forms.Application.CompanyName.Equals("Sage", StringComparison.InvariantCultureIgnoreCase))
                CommonApplicationData = @"\Sage\Direct";
            else
            {
                CompanyName = @"Ciel\DirectDeclaration";
                CommonApplicationData = @"\Ciel\DirectDeclaration";
            }

            System.String existingPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + CommonApplicationData;

            // If the data must go in multi-user folder.
            if (_multiUserData)
            {
                // In multi-user mode the data-folder value becomes the full destination path
                // instead of the relative company folder.
                CompanyName = _cheminDestination;

                if (!_oldDatabase)
                {
                    textLog += "Rep ori :" + existingPath + "\nRep dst" + CompanyName;
                    if (System.IO.Directory.Exists(existingPath))
                    {//自动复制至默认目录
                        UbiDirectory.Copy(existingPath, CompanyName);
                    }
                }
                // Change DataFolder parameter.
                SctConfiguration.SetStringValue("Application.DataFolder", "Generic Application");
            }
            else // Auto Data.
            {
                if (!_oldDatabase)
                {
                    textLog += "Rep ori :" + existingPath + "\nRep dst" + CompanyName;
                    if (System.IO.Directory.Exists(existingPath))
                    {//自动复制至默认目录
                        // Auto mode copies into the same relative company folder under the current
                        // user's roaming application data.
                        UbiDirectory.Copy(existingPath, System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\" + CompanyName, true);
                    }
                }
            }
            #endregion 
            // Reset the ini file            
            System.Console.WriteLine(Eai.Shell.Bizlog.Main.EaiPreferences.CommonFolder);
            // Written in both modes: a full path in multi-user mode, a relative company folder
            // otherwise.
            _settings.SetStringValue("Application.DataFolder", CompanyName);

            _settings.SetBooleanValue("CitrixUseOnce", true);
            _settings.SetBooleanValue("CitrixNeverAsk", _neverAsk);

            // When an old database is reused, the common-data copy above is skipped. Instead, the
            // origin folder is copied to the destination after the settings are written.
            if (_oldDatabase)
            {
                CompanyName = _cheminOrigine;
                if (System.IO.Directory.Exists(_cheminOrigine))
                {
                    UbiDirectory.Copy(_cheminOrigine, _cheminDestination);
                }
            }
            // The log holds source and destination only when no old database is used.
            UbiFile.SaveText(sdLog, textLog);
        }
    }
}
