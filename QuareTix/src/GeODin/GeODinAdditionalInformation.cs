using QuareTix.GeODin.StructureClasses;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Klasse für Zusatzinformationen zu einem GeODin-Projekt.
    /// </summary>
    public class GeODinAdditionalInformation : GeODinGeneralObjectClass
    {
        #region constructor
        /// <summary>
        /// Carries no members of its own; all fields live in the general-data columns of the base
        /// class.
        /// </summary>
        public GeODinAdditionalInformation()
        {

        }
        #endregion constructor    
    }
}
