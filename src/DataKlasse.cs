/*
 * Enumerates three data classes with explicit integer values starting at zero.
 */
namespace CYTETEC
{
    public enum DataKlasse
    {
        DK_LOGBOEK = 0,
        DK_WONING_DOSSIER = 1,
        DK_BAGUPDATE = 2,
    }

}
