namespace MacroCtrl.Common
{
    /// <summary>The language of the project that the code is generated for.</summary>
    public enum PrjLanguage_t
    {
        PRJLANG_C,
        PRJLANG_ASSEMBLER
    }
}
