/*
 * Runs a first-start dialog that decides where the application keeps its data, and records the
 * decision so later starts skip it. MakeConfiguration shows the dialog while the "RDPNeverAsk"
 * setting is still unset. OK validates the chosen folder in _btnOk_Click, then
 * _valideConfiguration strips the data-folder entry from the executable's .Config file and either
 * copies the standard subfolders or imports an older database. It then writes the target folder
 * and both flags to the shared _settings store. SaveNotTseConfiguration records the common-data
 * folder directly, without showing anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.IO;
using Ubiquis.Desktop.Forms;

using Microsoft.Win32;
using System.IO;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security.AccessControl;
using Eai.Shell.Bizlog.Main;
using System.Security.Cryptography;

namespace Eai.Products.Welvirix {
/// <summary>
/// Boîte de dialogue de configuration du partage des données en environnement TSE.
/// </summary>
public class EaiConfigurationCitrixDlg : Form
{
	/// <summary>
	/// Settings store rooted at _fileSageConfig; CanUseIt reads "RDPNeverAsk", while
	/// _valideConfiguration and SaveStandardConfiguration write the data folder and the flags.
	/// </summary>
	private UbiApplicationSettings _settings;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.RadioButton _rdoUserLocale;
	private System.Windows.Forms.RadioButton _rdoMultiUser;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox _txtMultiUser;
	private System.Windows.Forms.Button _btnMultiUser;
	private System.Windows.Forms.CheckBox _chkRecup;
	private System.Windows.Forms.Button _btnOk;
	private System.Windows.Forms.Button button3;
	private System.Windows.Forms.Panel _panelTitle;
	private System.Windows.Forms.Label _label1;
	private System.Windows.Forms.PictureBox _pictureBox;
	private System.Windows.Forms.Label _labelTitle;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.Button _btnOldData;
	private System.Windows.Forms.TextBox _txtOldData;
	private System.Windows.Forms.Label _labelOldData;
	private System.Windows.Forms.GroupBox _groupBox2;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.PictureBox pictureBox1;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.GroupBox groupBox3;
	/// <summary>
	/// Folder handed to UbiApplicationSettings, filled in by the constructor as the roaming
	/// application-data folder plus "\Norvane\generic Application".
	/// </summary>
	private string _fileSageConfig="";

	public EaiConfigurationCitrixDlg() 
	{
		//
		// Requis pour la prise en charge du Concepteur Windows Forms
		//
		InitializeComponent();
        // The settings folder must be resolved before _settings is built, because the constructor
        // reads "RDPUseOnce" from it a few lines later.
        _fileSageConfig= System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
        _fileSageConfig = _fileSageConfig + "\\Norvane\\generic Application";
		_settings = new UbiApplicationSettings(_fileSageConfig);
		// Import fields start disabled and only follow the checkbox once _chkRecup_Click fires.
		_showRecupereData(false);
		//par defaut ont vous donne la main pour la multi utilsateur
		_rdoMultiUser.Checked = true;
		// Shared mode is preselected, so the path box starts filled with the common
		// application-data folder plus "\Norvane\Direct".
		_txtMultiUser.Text =  System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)+"\\Norvane\\Direct";

        //Si on fait l'intégration
        if (_settings.GetBooleanValue("RDPUseOnce", false)) {
            // Once a configuration has been validated ("RDPUseOnce" true), the import option is
            // locked and the old-data box shows the default shared folder.
            _chkRecup.Enabled = false;
            _txtOldData.Enabled = false;
            _labelOldData.Enabled = false;
            _txtOldData.Text = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.CommonApplicationData)+"\\Norvane\\Direct";
        }
	}

	//tente de voir si une fonctionnalité TSE a déja été choisi par l'utilsateur
	//si c'est le cas, retourne false
	public bool CanUseIt() {
        // Returns true until "RDPNeverAsk" has been stored as true, which both
        // _valideConfiguration and SaveStandardConfiguration do.
        if (_settings.GetBooleanValue("RDPNeverAsk", false) == false) return true;
        return false;
	}

    // Détection de la fonctionnalité TSE Citrix, ou
    // pour ne pas gêner les autres produits qui utilisent la Pespersonolo
    public static bool IsCitrixTse() {
        string strSessionName = null;
        try {
            // A failure to read the variable is swallowed and treated like an absent variable,
            // giving false.
            strSessionName = System.Environment.GetEnvironmentVariable("SESSIONNAME");
        } catch {
        }
        if (string.IsNullOrEmpty(strSessionName)) return false;
        // Only a prefix match counts: "RDP-Tcp#3" gives index 0 and returns true, while "Console"
        // gives -1 and falls through to false.
        if (strSessionName.IndexOf("RDP") == 0) return true;
        if (strSessionName.IndexOf("ICA") == 0) return true;
        return false;
    }

	private void _rdoUserLocale_Click(object sender, System.EventArgs e)
	{
		_showUserMulti(false);
	}

	private void _rdoMultiUser_Click(object sender, System.EventArgs e)
	{
		_showUserMulti(true);
	}

	private void _chkRecup_Click(object sender, System.EventArgs e)
	{
		_showRecupereData(_chkRecup.Checked);
	}

	private void _btnMultiUser_Click(object sender, System.EventArgs e)
	{
		// _openFolder returns null on cancel, in which case the shared path is kept.
		string strChemin = _openFolder(_txtMultiUser.Text);
		if (strChemin != null)
			_txtMultiUser.Text = strChemin;
	}

	private void _btnOldData_Click(object sender, System.EventArgs e)
	{
		string strChemin = _openFolder(_txtMultiUser.Text);
		if (strChemin != null)
			_txtOldData.Text = strChemin;
	}

	private void _showUserMulti(bool vrai)
	{
		_txtMultiUser.Enabled=vrai;
		_btnMultiUser.Enabled=vrai;
	}

	private void _showRecupereData(bool vrai)
	{
		_txtOldData.Enabled=vrai;
		_btnOldData.Enabled=vrai;
	}


	/// <summary>
	/// Opens a modal folder picker owned by this form, starting at strChemin when it is non-empty.
	/// It returns the chosen path, or null when the user does not confirm.
	/// </summary>
	private string _openFolder(string strChemin)
	{
		FolderBrowserDialog fbd = new FolderBrowserDialog();
		if  (!string.IsNullOrEmpty(strChemin))
			fbd.SelectedPath = strChemin;
		if (fbd.ShowDialog(this)==DialogResult.OK)
			return fbd.SelectedPath;
		return null;
	}

	public static void MakeConfiguration ()
	{
        // The dialog is created even when it will not be shown, because its constructor loads
        // _settings, which CanUseIt needs.
        EaiConfigurationCitrixDlg confDlg = new EaiConfigurationCitrixDlg();
		//on test si on a le droit de lancer ce produit en TSE
		if (confDlg.CanUseIt ()==true) 
		{//si on peut mais qu'on ne valide pas, on est sensé tout arreter (on a cliqué sur annuler ou fermer)...
			// Any result other than OK, from Annuler, the close box or Escape through
			// CancelButton, ends the whole process with exit code -1.
			if (confDlg.ShowDialog() !=DialogResult.OK)
				System.Environment.Exit(-1);  
		}
		confDlg.Dispose();
	}

	//copie tous les fichiers d'un répertoire dans un autre
	public void CopyDirectoryFileByFile(string dirIn, string dirOut)
	{
		// GetFiles with AllDirectories flattens the tree: every file, however deep, is copied
		// straight into dirOut under its own name. File.Copy without overwrite throws IOException
		// when that name already exists there.
		DirectoryInfo dir = new DirectoryInfo(dirIn); 
		FileInfo[] files = dir.GetFiles("*",SearchOption.AllDirectories);
		if (files != null) {
			foreach (FileInfo fileInfo in files) {
                File.Copy(fileInfo.FullName, Path.Combine(dirOut, fileInfo.Name));
            }
		}
	}

    // permet de positionner un répertoire à un endroit
    public void CopyDirectory(string sDep, string sArr) {
        try {
            // Directory.Move relocates rather than copies, so sDep no longer exists afterwards; on
            // failure the error is shown and DialogResult None keeps the form open.
            Directory.Move(sDep, sArr);
        } catch {
            UbiAlert.Error("La procédure de récupération de vos données a échoué. Vérifiez éventuellement la présence de vos données dans le chemin spécifié");
            DialogResult = DialogResult.None;
            return;
        }
    }

	//Fonction appellée lors de l'appui sur le bouton OK ou Annuler
	private void _valideConfiguration() {

        string strTitle = System.Windows.Forms.Application.ProductName;
        // The App Paths key named after the product's executable holds the executable path as its
        // default value; appending ".Config" gives the application configuration file edited
        // below.
        RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + strTitle + ".exe");
        string strFile = rk.GetValue("") + ".Config";
        rk.Close();
        string strTmpFile = System.IO.Path.GetTempFileName();
        string strLine;
        using (StreamReader sr = new StreamReader(strFile)) {
            using (StreamWriter sw = new StreamWriter(strTmpFile)) {
                // Every line mentioning "Application.DataFolder" is dropped, so afterwards the
                // configuration file no longer carries that entry. The folder is then stored only
                // in _settings at the end of this method.
                while ((strLine = sr.ReadLine()) != null) {
                    System.Console.WriteLine(strLine);
                    if (strLine.IndexOf("Application.DataFolder") == -1) {
                        sw.WriteLine(strLine);
                    }
                }
                sw.Close();
            }
            sr.Close();
        }
        try {
            // The original is overwritten in one step, so it stays in place if the copy fails;
            // failures here are only written to the console and validation continues.
            File.Copy(strTmpFile, strFile, true);
                                    
        } catch (Exception exc) {
            System.Console.WriteLine(exc.Message);
        }
        try {
            File.Delete(strTmpFile);
        } catch {
        }


        string repertoireCible = "Norvane\\Direct";
        string repertoireSource = null;
        string fichierBase = null;
        // The product's company name picks the standard shared folder whose subfolders are copied
        // to the new location; repertoireSource begins with a backslash because it is
        // concatenated, not combined.
        if (System.Windows.Forms.Application.CompanyName.Equals ("Norvane", StringComparison.InvariantCultureIgnoreCase)) {
            repertoireSource = "\\Norvane\\Direct";
            fichierBase = "WelviRix.sdf";
        } else {
            repertoireSource = "\\Oxalis\\DirectDeclaration";
            fichierBase = "WelviRix.sdf";
        }
        string repertoireOrigine = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + repertoireSource;
        string strOldData; 

		// repertoireCible ends up as either the typed shared path or the private roaming folder
		// plus "Norvane\Direct".
		if (_rdoMultiUser.Checked==true) { //mutli utilisateur
			repertoireCible = _txtMultiUser.Text; //on recupere ce qu'il y a ecrit dans le texBox
            if (String.IsNullOrEmpty(repertoireCible)) {
                UbiAlert.Error(EaiProductsWelvirixStringsBase.ErrorTseFolderMissing);
                // DialogResult stays None, so the form stays open for correction.
                DialogResult = DialogResult.None;
                return;
            }
		} else 
			repertoireCible = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),repertoireCible);

        //si on n'a pas choisi de recuperer de vieilles données
		if (_chkRecup.Checked==false) {
            string strFolderToMove="";

            //s'il ne s'agit pas de la même configuration que l'origine
            if (Directory.Exists(repertoireOrigine) && repertoireOrigine.Equals(repertoireCible, StringComparison.InvariantCultureIgnoreCase)==false ) {
                    //On copie les repertoires Banques, Configurations,Data,StylSheet,
                    //si les données sont au même endroit, alors ca sert à rien de le faire
                    //constitution du sous repertoire Banque à déplacer
                    strFolderToMove=Path.Combine(repertoireOrigine,  "Banques");
                    if (Directory.Exists(strFolderToMove)) {
                        // Banques, Configuration, Data, StyleSheets and Temp are each copied only
                        // when present; any other subfolders of the origin are left behind.
                        UbiDirectory.Copy(strFolderToMove, Path.Combine(repertoireCible, "Banques"), true);
                    }

                    //constitution du sous repertoire Configurations à déplacer
                    strFolderToMove = Path.Combine(repertoireOrigine, "Configuration");
                    if (Directory.Exists(strFolderToMove)) {
                        UbiDirectory.Copy(strFolderToMove, Path.Combine(repertoireCible, "Configuration"), true);
                    }

                    //constitution du sous repertoire Data à déplacer
                    strFolderToMove = Path.Combine(repertoireOrigine, "Data");
                    if (Directory.Exists(strFolderToMove)) {
                        UbiDirectory.Copy(strFolderToMove, Path.Combine(repertoireCible, "Data"), true);
                    }

                    //constitution du sous repertoire StyleSheets à déplacer
                    strFolderToMove = Path.Combine(repertoireOrigine , "StyleSheets");
                    if (Directory.Exists(strFolderToMove)) {
                        UbiDirectory.Copy(strFolderToMove, Path.Combine(repertoireCible, "StyleSheets"), true);
                    }

                    //constitution du sous repertoire Temp à déplacer
                    strFolderToMove = Path.Combine(repertoireOrigine, "Temp");
                    if (Directory.Exists(strFolderToMove)) {
                        UbiDirectory.Copy(strFolderToMove, Path.Combine(repertoireCible, "Temp"), true);
                    }

                }


        } else {//une récupération de donnée a été demandé
            strOldData = _txtOldData.Text;
            if (String.IsNullOrEmpty(strOldData)) {
                UbiAlert.Error(EaiProductsWelvirixStringsBase.ErrorTseFolderMissing);
                DialogResult = DialogResult.None;
                return;
            }

            //Purge de la base de données actuelle si elle existe déja 
            if (File.Exists(Path.Combine(repertoireCible , fichierBase))) {
                if (_rdoMultiUser.Checked) {
                    UbiAlert.Error(System.Windows.Forms.Application.ProductName,
                        EaiProductsWelvirixStringsBase.ErrorTseDatabaseAlreadyExistNew);
                    DialogResult = DialogResult.None;
                    _chkRecup.Checked = false;
                    _txtOldData.Text = "";
                    _showRecupereData(false);
                    return;
                } else {
                    if (
                        UbiAlert.Confirm(System.Windows.Forms.Application.ProductName,
                            EaiProductsWelvirixStringsBase.ErrorTseDatabaseAlreadyExist,false) == false) {
                        DialogResult = DialogResult.None;
                        return;
                    }         
                }
            }
           
             //on recupere les anciennes données
            if (Directory.Exists(_txtOldData.Text) == true) {
                // The folder must contain the database file, WelviRix.sdf in both company cases,
                // to count as earlier data; otherwise the import choice is reset.
                if (File.Exists(Path.Combine(_txtOldData.Text , fichierBase)) == false) { //on verifie que les données existent bien
                    //message d'erreur
                    UbiAlert.Error(System.Windows.Forms.Application.ProductName,
                        EaiProductsWelvirixStringsBase.ErrorTseOldDataMissing);
                    DialogResult = DialogResult.None;
                    _chkRecup.Checked = false;
                    _txtOldData.Text = "";
                    _showRecupereData(false);
                    return;
                }

                //Appel de la fonction de copie de répertoire
                try {
                    // Copies the whole old-data folder into the target. An exception shows the
                    // failure message and keeps the dialog open, before any setting has been
                    // written.
                    UbiDirectory.Copy(strOldData, repertoireCible, false);
                } catch {
                    UbiAlert.Error(strTitle, EaiProductsWelvirixStringsBase.ErrorTseFailedGetOldData);
                    DialogResult = DialogResult.None;
                    return;    
                }
        
                //on ecrase le fichier "settings.xml";
                try {
                    string strFileSettings = Path.Combine(repertoireCible , "settings.xml");
                    if (File.Exists(strFileSettings)) {
                        // The settings.xml brought in by the copy is deleted, and any error doing
                        // so is ignored.
                        File.Delete(strFileSettings);
                    }
                } catch {
                }
            } else {
                UbiAlert.Error(EaiProductsWelvirixStringsBase.ErrorTseAccessOldData);
                DialogResult = DialogResult.None;
                return;
            }
        }

        // These writes happen only when every check above passed. "RDPNeverAsk" stops CanUseIt
        // from returning true on later starts, and "RDPUseOnce" locks the import controls.
        _settings.SetStringValue("Application.DataFolder", repertoireCible );
        _settings.SetBooleanValue("RDPUseOnce", true);
        _settings.SetBooleanValue("RDPNeverAsk", true);
        DialogResult = DialogResult.OK;
	}

    private void _btnOk_Click (object sender, EventArgs e)
    {
        // The OK button sets no DialogResult itself: only a validated configuration sets OK, at the
        // end of _valideConfiguration, so every refusal path below keeps the dialog open.
        string strMessage = "";
        string strURL = "";
        string strParent = "";
        bool bNetwork = false;
        if (_rdoUserLocale.Checked == true) {
            strMessage = "Vous avez choisi d’utiliser Norvane Direct sans partager vos données avec vos collègues. \n\nConfirmez-vous ce choix ?";
        } else {
            // The helper classifies the typed path through the out parameters. Only the bNetwork
            // branch continues, replacing the box text with strURL, the path that is then checked
            // and saved.
            DirectoryNetworkHelper.AnalyseFileName(_txtMultiUser.Text, out bNetwork, out strURL, out strParent);
            if (bNetwork) {
                _txtMultiUser.Text = strURL;
                DirectorySecurity directorySecurity;
                try {
                    directorySecurity = Directory.GetAccessControl(strURL);
                } catch {
                    MessageBox.Show("Vous devez choisir un emplacement accessible en lecture/écriture.", "Norvane direct",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }
                bool bIsWrite = false;
                bool bIsDeny = false;
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // The flag is set by any Allow rule, explicit or inherited, for the current user or
                // one of its groups whose rights include a Write bit; a matching Deny rule clears it.
                foreach (FileSystemAccessRule rule in directorySecurity.GetAccessRules(true, true, typeof(SecurityIdentifier))) {
                    if ((rule.FileSystemRights & FileSystemRights.Write) == 0) continue;
                    if (!rule.IdentityReference.Equals(identity.User) &&
                        (identity.Groups == null || !identity.Groups.Contains(rule.IdentityReference))) continue;
                    if (rule.AccessControlType == AccessControlType.Deny) {
                        bIsDeny = true;
                    } else {
                        bIsWrite = true;
                    }
                }
                if (bIsDeny) bIsWrite = false;

                if (bIsWrite == false) {
                    MessageBox.Show("Vous devez choisir un emplacement accessible en lecture/écriture.", "Norvane direct",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }

            } else {
                MessageBox.Show("Vous devez choisir un emplacement des données sur une unité de disque local.", "Norvane direct",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.None;
                return;
            }
            strMessage = "Vous avez choisi d’utiliser Norvane Direct en partageant vos données avec vos collègues sur le chemin de stockage :\n" + _txtMultiUser.Text + "\n\nConfirmez-vous ce choix ?";
        }
        if (MessageBox.Show(strMessage, "Norvane Direct",
     MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
            // Confirming hands over to _valideConfiguration, which sets DialogResult to OK only when
            // its own checks pass.
            _valideConfiguration();
        } else {
            DialogResult = DialogResult.None;
        }


    }

    //evite au premier démarrage a avoir une boite de dialogue, si on n'est pas en TSE
    public static void SaveNotTseConfiguration() {
        EaiConfigurationCitrixDlg confDlg = new EaiConfigurationCitrixDlg();
        //on test si on a le droit de lancer ce produit en TSE
        if (confDlg.CanUseIt() == true) {
            // Only when no choice has been saved yet; the standard folder is recorded without
            // showing the dialog.
            confDlg.SaveStandardConfiguration();
        }
    }

    private void SaveStandardConfiguration() {
        string repertoireOrigine = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        string repertoireSource;
        if (System.Windows.Forms.Application.CompanyName.Equals("Norvane", StringComparison.InvariantCultureIgnoreCase)) {
            repertoireSource = "Norvane\\Direct";
        } else {
            repertoireSource = "Oxalis\\DirectDeclaration";
        }
        // Stores the common-data folder plus the company subfolder. Only "RDPNeverAsk" is set, so
        // "RDPUseOnce" stays false and the import controls would remain enabled if the dialog were
        // shown later.
        _settings.SetStringValue("Application.DataFolder", Path.Combine(
            repertoireOrigine, repertoireSource));
        _settings.SetBooleanValue("RDPNeverAsk", true);

        Console.WriteLine(EaiPreferences.CommonFolder);

    }

	private void _rdoMultiUser_CheckedChanged(object sender, System.EventArgs e)
	{
	
	}

	/// <summary>
	/// Rewrites settings.xml in repDestination line by line through a temp file. On each line, the
	/// first occurrence of origine, matched ignoring case, is replaced by repDestination. For
	/// example, origine "C:\Old" and repDestination "D:\New" turn "C:\Old\Data" into "D:\New\Data".
	/// </summary>
	private void _modifySetting(string repDestination, string origine) {
		string strLine;
		string strTmpFile = System.IO.Path.GetTempFileName();
		string strFileConfig =  Path.Combine(repDestination, "settings.xml");		
		using (StreamReader sr =new StreamReader(strFileConfig))
		{	
			using (StreamWriter sw= new StreamWriter(strTmpFile))
			{
				while((strLine=sr.ReadLine())!=null) 
				{
					Console.WriteLine(strLine);
					int iPos =strLine.IndexOf(origine,StringComparison.InvariantCultureIgnoreCase);
					if (iPos >=0 ) {
						strLine = strLine.Substring(0, iPos) + repDestination +
							strLine.Substring(iPos + origine.Length);
					}
					sw.WriteLine(strLine);
                }
                sw.Close();
            }
            sr.Close();
		}
        try { 
			// The same delete-then-copy replacement as in _valideConfiguration; a failure is only
			// written to the console.
			File.Delete(strFileConfig);
			File.Copy(strTmpFile,strFileConfig);
		} catch(Exception exc) {
			Console.WriteLine(exc.Message);
		}
	}
	
	#region Code généré par le Concepteur Windows Forms
	/// <summary>
	/// Nettoyage des ressources utilisées.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
	/// le contenu de cette méthode avec l'éditeur de code.
	/// </summary>
	private void InitializeComponent()
	{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EaiConfigurationCitrixDlg));
            this._rdoUserLocale = new System.Windows.Forms.RadioButton();
            this._rdoMultiUser = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this._txtMultiUser = new System.Windows.Forms.TextBox();
            this._btnMultiUser = new System.Windows.Forms.Button();
            this._chkRecup = new System.Windows.Forms.CheckBox();
            this._btnOk = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this._panelTitle = new System.Windows.Forms.Panel();
            this._label1 = new System.Windows.Forms.Label();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._labelTitle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this._btnOldData = new System.Windows.Forms.Button();
            this._txtOldData = new System.Windows.Forms.TextBox();
            this._labelOldData = new System.Windows.Forms.Label();
            this._groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._panelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this._groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _rdoUserLocale
            // 
            this._rdoUserLocale.AutoSize = true;
            this._rdoUserLocale.Location = new System.Drawing.Point(24, 114);
            this._rdoUserLocale.Name = "_rdoUserLocale";
            this._rdoUserLocale.Size = new System.Drawing.Size(230, 17);
            this._rdoUserLocale.TabIndex = 1;
            this._rdoUserLocale.TabStop = true;
            this._rdoUserLocale.Text = "Je veux exploiter seul mes propres données";
            this._rdoUserLocale.UseVisualStyleBackColor = true;
            this._rdoUserLocale.Click += new System.EventHandler(this._rdoUserLocale_Click);
            // 
            // _rdoMultiUser
            // 
            this._rdoMultiUser.AutoSize = true;
            this._rdoMultiUser.Location = new System.Drawing.Point(24, 139);
            this._rdoMultiUser.Name = "_rdoMultiUser";
            this._rdoMultiUser.Size = new System.Drawing.Size(343, 17);
            this._rdoMultiUser.TabIndex = 2;
            this._rdoMultiUser.TabStop = true;
            this._rdoMultiUser.Text = "Je veux exploiter mes données en partage avec d\'autres utilisateurs";
            this._rdoMultiUser.UseVisualStyleBackColor = true;
            this._rdoMultiUser.CheckedChanged += new System.EventHandler(this._rdoMultiUser_CheckedChanged);
            this._rdoMultiUser.Click += new System.EventHandler(this._rdoMultiUser_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(40, 166);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "... à l\'emplacement suivant :";
            // 
            // _txtMultiUser
            // 
            this._txtMultiUser.Location = new System.Drawing.Point(196, 163);
            this._txtMultiUser.Name = "_txtMultiUser";
            this._txtMultiUser.Size = new System.Drawing.Size(290, 20);
            this._txtMultiUser.TabIndex = 4;
            // 
            // _btnMultiUser
            // 
            this._btnMultiUser.AutoSize = true;
            this._btnMultiUser.Location = new System.Drawing.Point(492, 161);
            this._btnMultiUser.Name = "_btnMultiUser";
            this._btnMultiUser.Size = new System.Drawing.Size(26, 23);
            this._btnMultiUser.TabIndex = 5;
            this._btnMultiUser.Text = "...";
            this._btnMultiUser.UseVisualStyleBackColor = true;
            this._btnMultiUser.Click += new System.EventHandler(this._btnMultiUser_Click);
            // 
            // _chkRecup
            // 
            this._chkRecup.AutoSize = true;
            this._chkRecup.Location = new System.Drawing.Point(19, 222);
            this._chkRecup.Name = "_chkRecup";
            this._chkRecup.Size = new System.Drawing.Size(368, 17);
            this._chkRecup.TabIndex = 7;
            this._chkRecup.Text = "Je veux intégrer mes données antérieures à cette nouvelle configuration.";
            this._chkRecup.UseVisualStyleBackColor = true;
            this._chkRecup.Click += new System.EventHandler(this._chkRecup_Click);
            // 
            // _btnOk
            // 
            this._btnOk.Location = new System.Drawing.Point(356, 392);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(75, 23);
            this._btnOk.TabIndex = 9;
            this._btnOk.Text = "OK";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // button3
            // 
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button3.Location = new System.Drawing.Point(438, 392);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 10;
            this.button3.Text = "Annuler";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // _panelTitle
            // 
            this._panelTitle.BackColor = System.Drawing.Color.White;
            this._panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelTitle.Controls.Add(this._label1);
            this._panelTitle.Controls.Add(this._pictureBox);
            this._panelTitle.Controls.Add(this._labelTitle);
            this._panelTitle.Location = new System.Drawing.Point(0, 2);
            this._panelTitle.Name = "_panelTitle";
            this._panelTitle.Size = new System.Drawing.Size(537, 70);
            this._panelTitle.TabIndex = 21;
            // 
            // _label1
            // 
            this._label1.Location = new System.Drawing.Point(20, 29);
            this._label1.Name = "_label1";
            this._label1.Size = new System.Drawing.Size(431, 34);
            this._label1.TabIndex = 2;
            this._label1.Text = "Choisissez le mode et le lieu de partage des données de l\'application et précisez" +
    " si vous souhaitez récupérer vos données antérieures.";
            // 
            // _pictureBox
            // 
            this._pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._pictureBox.Location = new System.Drawing.Point(458, 0);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(64, 56);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._pictureBox.TabIndex = 1;
            this._pictureBox.TabStop = false;
            // 
            // _labelTitle
            // 
            this._labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelTitle.Location = new System.Drawing.Point(6, 6);
            this._labelTitle.Name = "_labelTitle";
            this._labelTitle.Size = new System.Drawing.Size(426, 23);
            this._labelTitle.TabIndex = 0;
            this._labelTitle.Text = "Modalités de partage des données en configuration TSE";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(158, 104);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(365, 4);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(365, 4);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 97);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(155, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "Mode de partage des données ";
            // 
            // _btnOldData
            // 
            this._btnOldData.AutoSize = true;
            this._btnOldData.Location = new System.Drawing.Point(487, 242);
            this._btnOldData.Name = "_btnOldData";
            this._btnOldData.Size = new System.Drawing.Size(26, 23);
            this._btnOldData.TabIndex = 26;
            this._btnOldData.Text = "...";
            this._btnOldData.UseVisualStyleBackColor = true;
            this._btnOldData.Click += new System.EventHandler(this._btnOldData_Click);
            // 
            // _txtOldData
            // 
            this._txtOldData.Location = new System.Drawing.Point(196, 244);
            this._txtOldData.Name = "_txtOldData";
            this._txtOldData.Size = new System.Drawing.Size(285, 20);
            this._txtOldData.TabIndex = 25;
            // 
            // _labelOldData
            // 
            this._labelOldData.AutoSize = true;
            this._labelOldData.Location = new System.Drawing.Point(35, 247);
            this._labelOldData.Name = "_labelOldData";
            this._labelOldData.Size = new System.Drawing.Size(163, 13);
            this._labelOldData.TabIndex = 24;
            this._labelOldData.Text = "... depuis l\'emplacement suivant :";
            // 
            // _groupBox2
            // 
            this._groupBox2.Controls.Add(this.label4);
            this._groupBox2.Controls.Add(this.pictureBox1);
            this._groupBox2.Location = new System.Drawing.Point(0, 316);
            this._groupBox2.Name = "_groupBox2";
            this._groupBox2.Size = new System.Drawing.Size(535, 70);
            this._groupBox2.TabIndex = 27;
            this._groupBox2.TabStop = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(80, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(442, 48);
            this.label4.TabIndex = 3;
            this.label4.Text = resources.GetString("label4.Text");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(10, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 199);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "Intégration de l\'existant";
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(128, 206);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(395, 4);
            this.groupBox3.TabIndex = 29;
            this.groupBox3.TabStop = false;
            // 
            // EaiConfigurationCitrixDlg
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button3;
            this.ClientSize = new System.Drawing.Size(535, 419);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._groupBox2);
            this.Controls.Add(this._btnOldData);
            this.Controls.Add(this._txtOldData);
            this.Controls.Add(this._labelOldData);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._panelTitle);
            this.Controls.Add(this.button3);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._chkRecup);
            this.Controls.Add(this._btnMultiUser);
            this.Controls.Add(this._txtMultiUser);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._rdoMultiUser);
            this.Controls.Add(this._rdoUserLocale);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EaiConfigurationCitrixDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Fonctionnalité TSE";
            this._panelTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this._groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

	}
	#endregion
	}
}
