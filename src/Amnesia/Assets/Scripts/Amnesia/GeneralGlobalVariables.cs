public static class GeneralGlobalVariables
{
    // language code in force ("_en", "_ar"), names the folder of the scene texts
    public static string strMyLanguage = "_en";

    // seconds before the chapter list refreshes
    public static float timeForScrollRefresh = 1f;
}
