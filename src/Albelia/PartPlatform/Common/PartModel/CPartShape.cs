/*
 * Pairs a program name with a list of named numeric shape parameters; AddParam appends to the same
 * list object that Params exposes.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public class CPartShape : IPartShape
    {


        string m_ProgramName;
        /// <summary>
        /// Created along with the shape and never replaced, so a reference taken from Params stays
        /// current.
        /// </summary>
        CPartShapeParamList m_ShapreParams = new CPartShapeParamList();
        public string ProgramName
        {
            get
            {
                return this.m_ProgramName;
            }
            set
            {
                m_ProgramName = value;
            }

        }

        public  IPartShapeParamList Params
        {
            get
            {
                return this.m_ShapreParams;
            }
        }
        
        public  void AddParam(string AName, double AValue)
        {
            m_ShapreParams.Add(AName,AValue);        
        }

        
    }
}
