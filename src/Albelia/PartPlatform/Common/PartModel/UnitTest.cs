/*
 * Splits a length into pieces, and runs a console round trip of the part model. UnitTest builds a
 * part definition and a part whose named element holds a split root space, then writes it to a
 * file. It reads the file back into a fresh part, acting itself as the IPartDefineQuery that
 * resolves definitions. Finally it resizes and re-splits the copy and writes a second file.
 */
using System;
using System.Collections.Generic;
using Albelia.GraphicLib;

namespace Albelia.PartPlatform.Common.PartModel
{
    class CSplitSpace
    {
        
        /// <summary>
        /// When the split is exact, all pieces are equal. Otherwise every piece but the last gets
        /// the rounded or floored share, and the last piece takes the remainder, so the pieces
        /// always sum to ALength.
        /// </summary>
        public static bool Split(double ALength, int ASplitCount, int APrecision, out List<double> Splits)
        {
            Splits = new List<double>();
            // A count larger than the length returns false and leaves the list empty.
            if (ALength < ASplitCount)
                return false;
            double dResult;
            if (ALength % ASplitCount == 0)
            {
                // This branch is reached only when ALength is a whole multiple of the count, so
                // integer division is exact. Example: 800 / 2 gives two pieces of 400.
                dResult = (int)ALength / ASplitCount;
                for (int i = 0; i < ASplitCount; i++)
                    Splits.Add(dResult);
                return true;
            }
            else
            {
                dResult = ALength / ASplitCount;
            }
            double rl = Math.Round(dResult,APrecision);
            // If rounding to APrecision decimals changes the share, the whole-number floor is used
            // instead. Example: 401 / 2 = 200.5. With precision 1 this gives [200.5, 200.5]; with
            // precision 0 it gives [200, 201].
            if ((dResult - rl) != 0)
            {
                rl = Math.Floor(dResult);
            }
           
            for (int i = 0; i < ASplitCount - 1; i++)
            {
                Splits.Add(rl);
            }
            // The last piece absorbs what is left. Example: 100 / 3 at precision 2 floors to 33,
            // giving [33, 33, 34].
            double ld = ALength - (rl  * (ASplitCount - 1));
            Splits.Add(ld);
            return true;
        }
    }

    public class UnitTest: IPartDefineQuery
    {
        private IPartDefine m_ParDefine;

        public IPartDefine ParDefine   
        {
            get { return m_ParDefine; }
            set { m_ParDefine = value; }
        }
        #region 测试
        /// <summary>
        /// The file is loaded before ReadPart. ReadPart resolves definitions through this object's
        /// IPartDefineQuery methods.
        /// </summary>
        void TestRead(string AFileName, IPart AObject)
        {
            CPartStream Ar = new CPartStream();
            Ar.LoadFromFile(AFileName);
            Ar.ReadPart(AObject, (IPartDefineQuery)this,null);

        }


        void TestWrite(string AFileName,IPart AObject)
        {
            // The part is written into the stream first, and the stream is then saved to the file.
            CPartStream Ar = new CPartStream();
            Ar.WritePart(AObject, PartPersistentMode.Part);
            Ar.SaveToFile(AFileName);
        }
        #endregion
        /// <summary>
        /// Returns 1 after the second file is written. Both files use fixed paths.
        /// </summary>
        public static int Main()
        {
            UnitTest test = new UnitTest();
            
            CPartDefine TestDef = new CPartDefine();
            TestDef.ID = Guid.NewGuid().ToString(); 
            TestDef.BrandID = Guid.NewGuid().ToString();
            TestDef.AddNumberPropDefine("x", "", "", 0, true);
            TestDef.AddNumberPropDefine("y", "", "", 0, true);
            TestDef.AddNumberPropDefine("z", "", "", 0, true);
            TestDef.AddNumberPropDefine("x_len", "", "", 100, true);
            TestDef.AddNumberPropDefine("y_len", "", "", 100, true);
            TestDef.AddNumberPropDefine("z_len", "", "", 100, true);
            
            

            test.ParDefine = TestDef;

            IPart TestPart = TestDef.CreatePart();

            IPart AElement = TestDef.CreatePart();
            AElement.Name = "door";
            ((CPart)TestPart).AddNamedElement((CPart)AElement);

            
            RootSpace  ARootSpace=new RootSpace ();
            ARootSpace.SetSize(800, 401, 400);
            // Splits the root into two parts with an 18-unit splitter; the first child is then
            // split again with a 15-unit splitter.
            ARootSpace.Split(new string[]{"1","1"},18,eDivideOrientation.soHorz, true);
            Space alvlSpace = ARootSpace.GetChildSpaces(0);
            alvlSpace.Split(new string[] { "1", "1" }, 15, eDivideOrientation.soHorz, false);
            AElement.RootSpace = ARootSpace;

           
            test.TestWrite(@"d:\test.xml", TestPart);
            IPart p2 = TestDef.CreatePart();
            test.TestRead(@"d:\test.xml", p2);
            
            // The copy read from the file is resized and its children adjusted before its second
            // child is split into three.
            p2.NamedElements(0).RootSpace.SetSize(1000, 1000, 100);
            p2.NamedElements(0).RootSpace.AdjustChildSpaceSize();
            
            p2.NamedElements(0).RootSpace.GetChildSpaces(1).Split(3, 18, eDivideOrientation.soHorz, false);
            test.TestWrite(@"d:\test2.xml", p2); 
            return 1;
        }

        public IPartDefine GetPartDefineByID(string AID, string ABrandID)
        {
            // Matches on ID only and ignores the brand. Any other ID returns null.
            if (ParDefine.IdEquals(AID)) return ParDefine;
            return null;
            
        }

        public IPartDefine GetPartDefineByCode(string ACode, string ABrandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IPartTemplate GetPartTemplateByID(string AID, string ABrandID)
        {
            return null;
        }

        public IPropertyAccess GetBrandConstByID(string ABrandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

}
