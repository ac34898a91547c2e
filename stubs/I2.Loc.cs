// Stand-in for I2 Localization (a third-party Unity asset no registry serves): the current
// language, which BuildManager reads.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage = "English";
    }
}
