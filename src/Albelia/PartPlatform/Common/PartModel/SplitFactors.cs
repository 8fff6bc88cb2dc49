/*
 * Splits a total length into parts for a splitter, where each factor is either a fixed size in
 * millimetres or a weight sharing what is left. ParseAndAdd and ParseScaleStr turn text such as
 * "500mm" or "2" into factors, and Calculate then gives each factor a Size. Fixed factors get
 * their own value, and weighted ones share the remainder in proportion. The last weighted factor
 * takes whatever rounding leaves, so the weighted parts add up exactly to the remainder.
 */
using System;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Common.PartModel
{
    public class CSplitFactor
    {
        private bool m_IsFixedSize = false;
        private double m_Factor = 1;
        private double m_Size;

        internal CSplitFactor(double AFactor, bool AIsFixedSize)
        {
            m_Factor = AFactor;
            m_IsFixedSize = AIsFixedSize;
        }

        public bool IsFixedSize
        {
            get
            {
                return m_IsFixedSize;
            }
            set
            {
                m_IsFixedSize = value;
            }
        }

        public double Value
        {
            get
            {
                return m_Factor;
            }
            set
            {
                m_Factor = value;
            }
        }

        public double Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        /// <summary>
        /// Gives back the text form, e.g. fixed 500 is "500mm" and weight 2 is "2", which
        /// ParseScaleStr can read again.
        /// </summary>
        public string ScaleStr
        {
            get
            {
                if (m_IsFixedSize)
                {
                    return m_Factor + "mm";
                }
                return m_Factor.ToString();
            }
        }
    }

    public class CSplitFactors
    {
        private List<CSplitFactor> m_FactorList = new List<CSplitFactor>();
        private double m_ScaleSum;

        /// <summary>
        /// 以默认参数分解分割器的比例字符串，并加到分割器组合里
        /// </summary>
        public void ParseAndAdd(string AFactorStr)
        {
            double value = 1;
            bool isFixedSize = false;
            ParseScaleStr(AFactorStr, out isFixedSize, out value);
            Add(value, isFixedSize);
        }

        public void Add(double AScale, bool AIsFixedSize)
        {
            m_FactorList.Add(new CSplitFactor(AScale, AIsFixedSize));
        }

        /// <summary>
        /// Null or empty text throws. A trailing "mm" in any case is stripped and marks a fixed
        /// size, so "500MM" gives 500 fixed and "1.5" gives weight 1.5; a non-numeric rest makes
        /// double.Parse throw.
        /// </summary>
        public static void ParseScaleStr(string AScaleStr, out bool AIsFixedSize, out double AScale)
        {
            if (string.IsNullOrEmpty(AScaleStr))
            {
                throw new Exception("输入不正确，请输入比例值或者固定尺寸，固定尺寸请在后面加上mm单位，例如500mm");
            }

            //比例项包括两类情况：绝对尺寸和比例尺寸
            if (AScaleStr.EndsWith("mm", StringComparison.OrdinalIgnoreCase))
                //此分割项设定为绝对尺寸，需要从值串里去掉mm单位
            {
                AScaleStr = AScaleStr.Substring(0, AScaleStr.Length - 2);
                AScale = double.Parse(AScaleStr);
                AIsFixedSize = true;
            }
            else	//缺省情况下把这个分割项当作比例分割项来看待
            {
                AScale = double.Parse(AScaleStr);
                AIsFixedSize = false;
            }
        }

        public int Count
        {
            get
            {
                return m_FactorList.Count;
            }
        }

        public void Clear()
        {
            m_FactorList.Clear();
        }

        public CSplitFactor this[int AIndex]
        {
            get
            {
                return m_FactorList[AIndex];
            }
        }

        public double ScaleSum
        {
            get
            {
                return m_ScaleSum;
            }
        }

        /// <summary>
        /// ASplitterThickness is used only in the size check below and is not taken off any part.
        /// </summary>
        public void Calculate(double ATotalSize, double ASplitterThickness)
        {
            if (Count < 1)
            {
                return;
            }

            double fixedSizeSum = 0;
            double scaleSum = 0;
            List<CSplitFactor> scaleList = new List<CSplitFactor>();

            for (int i = 0; i < Count; i++)
            {
                CSplitFactor factor = this[i];
                if (factor.IsFixedSize)
                {
                    fixedSizeSum += factor.Value;
                    factor.Size = factor.Value;
                }
                else
                {
                    scaleSum += factor.Value;
                    scaleList.Add(factor);
                }
            }

            // When there is no weight to share, e.g. every factor is fixed, the last factor itself
            // becomes weight 1 and its fixed size is taken back out of the sum, so it fills what
            // remains. With 1000 total and 300mm, 200mm the second factor gets 700.
            if (scaleSum == 0)
            {
                CSplitFactor factor = this[Count - 1];
                factor.IsFixedSize = false;
                factor.Value = 1;
                scaleList.Add(factor);
                fixedSizeSum -= factor.Size;
                scaleSum = 1;
            }

            double scaleTotalSize = ATotalSize - fixedSizeSum;
            // The remaining space must exceed one splitter thickness per gap, e.g. three parts
            // with thickness 10 need more than 20 left, or this throws.
            if (scaleTotalSize <= ASplitterThickness * (Count - 1))
            {
                throw new Exception(string.Format("固定区间的尺寸之和太大，超出了总尺寸{0}", ATotalSize));
            }
            // Stored before the even-split return so ScaleSum holds the total weight on both
            // paths.
            m_ScaleSum = scaleSum;
            
            // Fractional part of the remaining size; the even split below is taken only when it is
            // zero.
            double scaleFraction = scaleTotalSize - Math.Truncate(scaleTotalSize);

            //如果分割份数为2、且两个分割项相同，则直接平分尺寸
            if (scaleList.Count == 2 && scaleList[0].Value == scaleList[1].Value && scaleFraction == 0)
            {
                scaleList[0].Size = scaleList[1].Size = scaleTotalSize / 2;
                return;
            }

            double checkSize = 0;
            // Each weighted factor but the last gets round(remaining × weight ÷ total weight), and
            // the last takes the rest: 800 left with weights 1 and 2 gives round(266.67) = 267 and
            // 800 − 267 = 533. Math.Round rounds halves to even.
            for (int i = 0; i < scaleList.Count - 1; i++)
            {
                CSplitFactor factor = scaleList[i];
                double tmpSize = Math.Round(scaleTotalSize * factor.Value / scaleSum);
                factor.Size = tmpSize;
                checkSize += tmpSize;
            }
            scaleList[scaleList.Count - 1].Size = scaleTotalSize - checkSize;
            
        }
    }
}
