namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 一个片的点
    /// </summary>
    public class CPointShape : CShapePointList, IPointShape
    {
    }
}
