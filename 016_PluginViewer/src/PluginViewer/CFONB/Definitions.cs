/*
 * Defines the configuration model the parser reads. A file definition holds header, movement and
 * footer line definitions. Each line definition holds an identifier prefix, its field definitions
 * and its complement line definitions, and each field holds a type, start position, length and an
 * optional key/label list. All classes are serializable, with parameterless constructors and
 * settable properties. Normalize expands definitions whose identifier lists several
 * comma-separated prefixes into one deep-cloned definition per prefix, so that prefix matching
 * works on single identifiers.
 */
#region Using --------------------------------------------------------------

using System;
using System.Collections.Generic;

#endregion Using

namespace PluginViewer.CFONB
{
    #region Définition des lignes avec leurs champs et sous lignes
    /// <summary>
    /// One field of a line. PositionDepart is used directly as a Substring index into the raw line
    /// and LongueurChamp as its length, though some converters use a fixed width instead.
    /// </summary>
    [Serializable]
    public class BkECFonbChampDefinition
    {
        private BkECFonbChampType _type;
        private int _posDep;
        private int _longueur;
        private string _nom;
        /// <summary>
        /// Optional key/label list. When it holds entries, ComputeLineField replaces the converted
        /// value with the matching label.
        /// </summary>
        private List<Entree> _liste;

        #region Constructeurs --------------------------------------

        public BkECFonbChampDefinition() { }

        public BkECFonbChampDefinition(BkECFonbChampType type, int posDep, int longueur)
        {
            _type = type;
            _posDep = posDep;
            _longueur = longueur;
        }
        #endregion Constructeurs

        #region Propriete getter/setter ----------------------------

        public BkECFonbChampType TypeChamp 
        {
            get { return _type; } 
            set { _type = value; }
        }
        public int PositionDepart
        {
            get { return _posDep; }
            set { _posDep = value; }
        }
        public int LongueurChamp 
        {
            get { return _longueur; }
            set { _longueur = value; }
        }
        public string Nom 
        {
            get { return _nom; }
            set { _nom = value; }
        }
        public List<Entree> Liste 
        {
            get { return _liste; }
            set { _liste = value; }
        }

        #endregion Propriete getter/setter

        #region Methodes ------------------------------------------

        /// <summary>
        /// Deep copy: Liste entries are copied into new Entree objects, so editing the clone's list
        /// or its entries leaves this one unchanged.
        /// </summary>
        public BkECFonbChampDefinition Clone()
        {
            BkECFonbChampDefinition result = new BkECFonbChampDefinition();
            result._liste = new List<Entree>();
            result._longueur = _longueur;
            result._nom = _nom;
            result._posDep = _posDep;
            result._type = _type;
            for (int i = 0; i < _liste.Count; i++)
            {
                result._liste.Add( new Entree(_liste[i].Cle, _liste[i].Valeur) );
            }
            return result;
        }
        #endregion Methodes
    }

    /// <summary>
    /// Key/label pair for ComputeLineField: Cle is compared with the converted field value, and
    /// Valeur is returned on an exact match.
    /// </summary>
    [Serializable]
    public class Entree
    {
        private string _cle;
        private string _valeur;

        //-------------------- Constructor --------------------

        public Entree()
        {
        }

        public Entree(string cle, string valeur)
        {
            _cle = cle;
            _valeur = valeur;
        }



        //-------------------- Properties --------------------

        public string Cle
        {
            get { return _cle; }
            set { _cle = value; }
        }


        public string Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }
    }

    /// <summary>
    /// Describes one kind of line. TypeLigne decides where AddLine places it, and Identifiant is
    /// the prefix matched with StartsWith, possibly a comma-separated list until Normalize runs.
    /// </summary>
    [Serializable]
    public class BkECFonbLigneDefinition
    {
        private BkECFonbLigneType _type;
        private string _identifiant;
        private List<BkECFonbChampDefinition> _listChamp;
        /// <summary>
        /// Complement line definitions; IsBodyDetail reads them only from movement definitions.
        /// </summary>
        private List<BkECFonbLigneDefinition> _subLineDefinition;

        #region Constructeurs ----------------------------------------

        public BkECFonbLigneDefinition() { }

        public BkECFonbLigneDefinition(BkECFonbLigneType type, string identifiant, List<BkECFonbChampDefinition> listChamp)
        {
            _type = type;
            _identifiant = identifiant;
            _listChamp = listChamp;
        }

        #endregion Constructeurs

        #region Propriete getter/setter ------------------------------
        public BkECFonbLigneType TypeLigne
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Identifiant
        {
            get { return _identifiant; }
            set { _identifiant = value; }
        }

        public List<BkECFonbChampDefinition> ListeChamps
        {
            get { return _listChamp; }
            set { _listChamp = value; }
        }

        public List<BkECFonbLigneDefinition> ListeMouvementComplement
        {
            get { return _subLineDefinition; }
            set { _subLineDefinition = value; }
        }

        #endregion Propriete getter/setter

        #region Methodes ---------------------------------------------

        /// <summary>
        /// True when Identifiant contains at least one comma, as in "A,B".
        /// </summary>
        public bool ContainsMultiIdents()
        {
            return _identifiant.Split(',').Length > 1;
        }

        /// <summary>
        /// Returns one deep copy per comma-separated identifier, each with cloned fields and with
        /// complement definitions expanded the same way, recursively. Example: "A,B" with a
        /// complement "X,Y" gives definitions A and B, each having complements X and Y.
        /// </summary>
        public BkECFonbLigneDefinition[] Clone()
        {
            string[] eltId = _identifiant.Split(',');
            BkECFonbLigneDefinition[] rslt = new BkECFonbLigneDefinition[eltId.Length];
            for (int i = 0; i < eltId.Length; i ++)
            {
                BkECFonbLigneDefinition result = new BkECFonbLigneDefinition();
                rslt[i] = result;
                result._type = _type;
                result._identifiant = eltId[i];
                result._listChamp = new List<BkECFonbChampDefinition>();
                result._subLineDefinition = new List<BkECFonbLigneDefinition>();
                for (int j = 0; j < _listChamp.Count; j++)
                {
                    result._listChamp.Add(_listChamp[j].Clone());
                }
                for (int k = 0; k < _subLineDefinition.Count; k++)
                {
                    BkECFonbLigneDefinition[] def = _subLineDefinition[k].Clone();
                    result._subLineDefinition.AddRange(def);
                }
            }
            return rslt;
        }
        #endregion Methodes
    }

    /// <summary>
    /// Whole-file layout whose three lists feed the header, movement and footer checks in
    /// ProcessLine; the constructor starts them empty.
    /// </summary>
    [Serializable]
    public class BkECFonbFichierDefinition
    {
        private string _typeMDP;
        private string _className;
        private string _rapport;
        private List<BkECFonbLigneDefinition> _listEntete;
        private List<BkECFonbLigneDefinition> _listMouvement;
        private List<BkECFonbLigneDefinition> _listPied;

        #region Constructeurs ----------------------------------------

        public BkECFonbFichierDefinition()
        {
            _listEntete = new List<BkECFonbLigneDefinition>();
            _listMouvement = new List<BkECFonbLigneDefinition>();
            _listPied = new List<BkECFonbLigneDefinition>();
        }

        #endregion Constructeurs

        #region Propriete getter/setter ------------------------------
        public string TypeMDP
        {
            get { return _typeMDP; }
            set { _typeMDP=value; }
        }

        public string Rapport
        {
            get { return _rapport; }
            set { _rapport = value; }
        }

        public string ClassName 
        {
            get { return _className; }
            set { _className = value; }
        }
        public List<BkECFonbLigneDefinition> ListeEntete 
        {
            get { return _listEntete; }
            set { _listEntete = value; }
        }
        public List<BkECFonbLigneDefinition> ListeMouvement 
        {
            get { return _listMouvement; }
            set { _listMouvement = value; }
        }

        public List<BkECFonbLigneDefinition> ListePied 
        {
            get { return _listPied; }
            set { _listPied=value; }
        }
        #endregion Propriete getter/setter

        #region Methodes ---------------------------------------------

        /// <summary>
        /// Looks at the line and its direct complements only, not at deeper levels.
        /// </summary>
        bool _containsMultiIdents(BkECFonbLigneDefinition line)
        {
            if (line.ContainsMultiIdents())
            {
                return true;
            }
            for (int i = 0; i < line.ListeMouvementComplement.Count; i ++ )
            {
                if (line.ListeMouvementComplement[i].ContainsMultiIdents())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clones every definition in the list, including those with a single identifier, so the
        /// result shares no objects with the input.
        /// </summary>
        List<BkECFonbLigneDefinition> _normalize(List<BkECFonbLigneDefinition> list)
        {
            List<BkECFonbLigneDefinition> rslt = new List<BkECFonbLigneDefinition>();
            for (int i = 0; i < list.Count; i++)
            {
                rslt.AddRange(list[i].Clone());
            }
            return rslt;
        }

        /// <summary>
        /// Replaces a list only when at least one of its definitions needs expanding. The new list
        /// replaces the field, so references obtained earlier from ListeEntete, ListeMouvement or
        /// ListePied keep the old list. It must run before parsing, because StartsWith compares a
        /// line with the whole comma-joined identifier.
        /// </summary>
        public void Normalize()
        {
            for (int i = 0; i < _listEntete.Count; i ++ )
            {
                if (_containsMultiIdents(_listEntete[i]))
                {
                    _listEntete = _normalize(_listEntete);
                    break;
                }
            }
            for(int i = 0; i < _listMouvement.Count; i ++ )
            {
                if (_containsMultiIdents(_listMouvement[i]))
                {
                    _listMouvement = _normalize(_listMouvement);
                    break;
                }
            }
            for (int i = 0; i < _listPied.Count; i++)
            {
                if (_containsMultiIdents(_listPied[i]))
                {
                    _listPied = _normalize(_listPied);
                    break;
                }
            }
        }
        #endregion Methodes
    }
    #endregion Définition des lignes avec leurs champs et sous lignes
}
