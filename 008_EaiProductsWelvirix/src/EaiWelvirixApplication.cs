/*
 * Starts the desktop application. Main first sets up where data lives: the terminal-server
 * configuration when running on one, a plain configuration otherwise. Only then does it start
 * logging and set the UI culture. Next it registers the product's capability objects for services,
 * declarations, archives and EBICS banking, and hands control to the main form. Any start-up
 * exception is shown and logged. On exit, a status file is removed when the thread id it holds
 * matches this thread.
 */
namespace Eai.Products.Welvirix
{
    using System;
    using System.Windows.Forms;
    using System.Threading;
    
    using Eai.Shell.Bizlog.Main;
    using Eai.Shell.Desktop.Main;

    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.IO;
    using Eai.Products.Welvirix.Properties;
    using Eai.Shell.Model.Services;
    using System.IO;
    public sealed class EaiWelvirixApplication
    {
        private EaiWelvirixApplication() { }
       
        /// <summary>
        /// Runs after the data-folder setup in Main. The start entry is written only when a common
        /// folder is configured.
        /// </summary>
        private static void _initLog()
        {
            UbiCore.InitLog();
            String uneFolder= EaiPreferences.CommonFolder;
                if(!String.IsNullOrEmpty(uneFolder))
                    UbiLog.Info("APPLICATION_START", "application started");
        }

        [STAThread]
        private static void Main(String[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                UbiCore.SetIsDesignMode();
                // Windows Forms requires this call before the first window is created; otherwise
                // it throws InvalidOperationException.
                Application.SetCompatibleTextRenderingDefault(false);
                if (EaiConfigurationCitrixDlg.IsCitrixTse())
                {
                    EaiConfigurationCitrixDlg.MakeConfiguration();
                }
                else
                {
                    EaiConfigurationCitrixDlg.SaveNotTseConfiguration();
                }
                _initLog();
                Application.EnableVisualStyles();
                // Resource lookups then follow the user's regional culture rather than the UI
                // language.
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

                // Registered before RunApplication, so the product-specific behavior is in place
                // when the main form starts.
                UbiCapabilitiesManager.RegisterCapabilities(typeof(EaiServiceCapabilities), new EaiWelvirixServiceCapabilities());
                UbiCapabilitiesManager.RegisterCapabilities(typeof(Eai.Services.Declarations.Model.Declaration.EdiDeclarationCapabilities), new EaiWelvirixDeclarationCapabilities());
                UbiCapabilitiesManager.RegisterCapabilities(typeof(Eai.Services.Archives.Model.Archive.EdiArchiveCapabilities), new EaiWelvirixArchiveCapabilities());
                UbiCapabilitiesManager.RegisterCapabilities(typeof(Eai.Services.BankEbics.Model.Bank.BkEBankEbicsCapabilities), new EaiWelvirixBankEbicsCapabilities());

                EaiMainForm.RunApplication(args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.FullApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);

                UbiLog.Exception(ex);
            }
            finally
            {
                // The status file holds '|'-separated fields, and the second must parse as an
                // integer. The file is deleted only when that number equals the current thread id.
                string sPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string fileOtherStatut = sPath + @"\PortEcoute.bin";
                if (File.Exists(fileOtherStatut)) {
                    string textStatut = UbiFile.LoadText(fileOtherStatut);
                    String[] tempTextStatut = textStatut.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    int idd = int.Parse(tempTextStatut[1]);
                    if (idd == AppDomain.GetCurrentThreadId())
                    {
                        File.Delete(fileOtherStatut);
                    }
                }
            }
        }
        /// <summary>
        /// Acts only on a terminal server. If Welvirix.sdf is missing from the common folder, it
        /// just records the current user name. Opening the file with FileShare.None raises
        /// IOException while another process holds it, and the exception thrown then names the last
        /// recorded user. On success the file is closed at once and the current user is recorded.
        /// </summary>
        private static void _checkSingleInstance()
        {
            if (!EaiConfigurationCitrixDlg.IsCitrixTse())
                return;

            
            string commonFolder = EaiPreferences.CommonFolder;
            string fileName= "Welvirix.sdf";
            FileStream fileStream = null;
            string user="";
            try
            {
             
                string filePath=Path.Combine(commonFolder, fileName);
                if (!File.Exists(filePath))
                {
                    EaiPreferences.Settings.SetStringValue("User", System.Environment.GetEnvironmentVariable("USERNAME"));
                    return;
                }
                
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
               user = EaiPreferences.Settings.GetStringValue("User", "");

                throw new Exception(Application.ProductName + " est actuellement exploitée par " + user + ", " + "ce qui vous empêche d’y accéder dans l’immédiat. " );
            }
            fileStream.Close();
            EaiPreferences.Settings.SetStringValue("User", System.Environment.GetEnvironmentVariable("USERNAME"));
        }
    }
}
