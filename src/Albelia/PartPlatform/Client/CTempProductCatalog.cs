/*
 * Presents a product catalog that carries only a brand and one designer, and answers the other
 * IProductCatalog members with fixed values instead of stored data. The brand is fixed when the
 * object is built. The designer slot can be replaced by AddDesigner or cleared by RemoveDesigner.
 * GetDesigner, DesignerCount and IndexOfDesigner all read that same slot, so a change made through
 * one is seen by the others at once.
 */
using System;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 产品目录类
    /// </summary>
    public class CTempProductCatalog : IProductCatalog
    {
        #region IProductCatalog 成员
        /// <summary>
        /// Catalog holding only a brand and a single designer slot. Identity properties return
        /// fixed values: CatalogID and the other strings are empty, Index is -1, and Visible is
        /// false.
        /// </summary>
        private IBrand m_Brand = null;
        private IDesignerDefine m_Designer = null;
        /// <summary>
        /// Either argument may be null. A null designer makes GetDesigner return null and
        /// IndexOfDesigner return -1, while DesignerCount still reports 1.
        /// </summary>
        public CTempProductCatalog(IBrand ABrand, IDesignerDefine ADesigner)
        {
            m_Brand = ABrand;
            m_Designer = ADesigner;
        }
        /// <summary>
        /// Read-only, so the brand passed to the constructor stays for the life of the object.
        /// </summary>
        public IBrand Brand
        {
            get { return m_Brand; }
        }

        public string CatalogID
        {
            get { return string.Empty; }
        }

        public string Code
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        public string Name
        {
            get { return string.Empty; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string Key
        {
            get { return string.Empty; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool IsShortcut
        {
            get { return false; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string ShorcutSort
        {
            get { return string.Empty; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string CatalogPath
        {
            get { return string.Empty; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public int Index
        {
            get
            {
                return -1;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }


        public string Remark {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        /// <summary>
        /// Returns 0, in line with GetSearchEngine returning null for any index.
        /// </summary>
        public int SearchEngineCount
        {
            get { return 0; }
        }

        public int DesignerCount
        {
            // Fixed at 1 to match the single designer slot, even after RemoveDesigner has set it
            // to null.
            get { return 1; }
        }

        public bool Visible
        {
            get
            {
                return false;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        #region IProductCatalog 成员


        /// <summary>
        /// This catalog holds no search engines. Adds and lookups return null, and remove and save
        /// report false.
        /// </summary>
        public ISeachEngineDefine AddSearchEngine(IProgramMetaInfo AMetaInfo)
        {
            return null;
        }

        public bool RemoveSearchEngine(ISeachEngineDefine ASearchEngine)
        {
            return false;
        }

        public bool SaveSearchEngine(ISeachEngineDefine ASearchEngine)
        {
            return false;
        }

        public ISeachEngineDefine GetSearchEngine(int AIndex)
        {
            return null;
        }

        public bool AddDesigner(IDesignerDefine ADesignerDefine)
        {
            // Replaces the one designer rather than appending a second.
            m_Designer = ADesignerDefine;
            return true;
        }

        public bool RemoveDesigner(IDesignerDefine ADesignerDefine)
        {
            // Clears the slot whatever designer is passed.
            m_Designer = null;
            return true;
        }

        public IDesignerDefine GetDesigner(int AIndex)
        {
            // The index is ignored; every index returns the single designer.
            return m_Designer;
        }

        public int IndexOfDesigner(IDesignerDefine ADesignerDefine)
        {
            // Matches by reference or by equal ID, so the result is 0 on a match and -1 otherwise,
            // including for a null argument.
            if (ADesignerDefine != null)
            {
                // DesignerCount is always 1, so the loop checks only index 0. For example, a
                // different object whose ID equals the held designer's ID gives 0.
                for (int i = 0; i < this.DesignerCount; i++)
                {
                    IDesignerDefine lTemp = this.GetDesigner(i);
                    // After RemoveDesigner the slot is null, so this test fails and every argument
                    // yields -1 until AddDesigner fills the slot again.
                    if (lTemp != null && (object.ReferenceEquals(lTemp, ADesignerDefine) || ADesignerDefine.ID == lTemp.ID))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }


        public bool SaveDesigner(string ACatalogID, IDesignerDefine AProductDesigner)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public double FromGround
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool IsTopToGround
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool HasDesktop
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool HasPlinth
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion
    }
}
