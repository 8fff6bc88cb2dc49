/*
 * Holds string keys for prompt and error messages, which the data install form passes to
 * GetMessage to fetch message box text.
 */
namespace TalbeRex
{
    public class CMessageDefine
    {
        public CMessageDefine()
        { }
        public static string SystemPrompt = "SystemPrompt";
    }
    public class CErrorMessageDefine
    {
        public CErrorMessageDefine()
        { }
        public static string Error_NullData = "Error_NullData";
        public static string Error_NoSelectBrand = "Error_NoSelectBrand";
        public static string Error_NoSelectDB = "Error_NoSelectDB";
    }
}
