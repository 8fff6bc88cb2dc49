namespace Albelia.PartPlatform.Common.ExpertSystem
{
    /// <summary>
    /// The fact queries of a brand, read from and written to their XML text (CBrandFactHelper).
    /// </summary>
    public interface IBrandFactHelper
    {
        bool LoadString(string ABrandFacts);
        void Clear();
    }
}
