namespace GloBalScript
{
    /// <summary>
    /// Where the editor test load finds the model package, under Resources_Edit.
    /// </summary>
    public static class GlobalPath
    {
        public static readonly string s_Path_Bundle = "Bundle";
        public static readonly string s_Name_Bundle = "Data.nml";
    }
}
