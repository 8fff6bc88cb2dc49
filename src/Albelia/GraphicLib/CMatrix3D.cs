/*
 * A 4×4 double matrix for 3D transforms that uses row vectors: a point is treated as (X, Y, Z, 1)
 * times the matrix, so translation sits in row 3, and in a product A * B the transform A is
 * applied first. The builder methods first reset the instance to identity through IdenticalMatrix.
 * CreateTransfMatrix fills and returns the same instance, while CreateRotateMatrix returns a new
 * one and leaves this instance as identity. Products and inverses always come back as new
 * instances. GetString and SetString move the 16 entries, row by row, to and from comma-separated
 * text.
 */
using System;
using System.Globalization;


namespace Albelia.GraphicLib
{
    public class CMatrix3D
    {
        #region 内部字段
        /// <summary>
        /// Indexed [row, column]. The first two constructors make it 4×4; the third adopts whatever
        /// array it is given.
        /// </summary>
        private double[,] m_matrix;
        #endregion

        #region 公共属性
        /// <summary>
        /// Returns the live array rather than a copy, so writing elements through this property
        /// changes the matrix itself.
        /// </summary>
        public double[,] Matrix3D
        {
            get { return m_matrix; }
            set { m_matrix = value; }
        }
        #endregion
        #region 构造函数
        public CMatrix3D()
        {
            m_matrix = new double[4, 4];
            IdenticalMatrix();
        }
        /// <summary>
        /// Reads 16 values in row-major order: matrix[i*4 + j] goes to [i, j], so elements 12, 13
        /// and 14 form the translation row. An array shorter than 16 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public CMatrix3D(double[] matrix)
        {
            m_matrix = new double[4, 4];
            IdenticalMatrix();
            for (uint i = 0; i < 4; i++)
                for (uint j = 0; j < 4; j++)
                {
                    m_matrix[i, j] = matrix[i * 4 + j];
                }
        }
        public CMatrix3D(double[,] matrix)
        {
            // Keeps the caller's array reference without copying it, so later changes on either
            // side are shared. The size is not checked here.
            m_matrix = matrix;
        }
        #endregion
        #region 运算
        /// <summary>
        /// 产生三阶变换矩阵
        /// </summary>
        /// <param name="dx">转换（平移）量</param>
        /// <param name="dy">转换（平移）量</param>
        /// <param name="dz">转换（平移）量</param>
        /// <returns>输出转换矩阵</returns>
        public CMatrix3D CreateTransfMatrix(double dx, double dy, double dz)		//产生转换矩阵
        {
            // Earlier contents are discarded before the translation row is written, and this
            // instance is returned. Example: dx = 5 moves the point (1, 2, 3) to (6, 2, 3) through
            // TransformPoint.
            IdenticalMatrix();
            this.m_matrix[3, 0] = dx;
            this.m_matrix[3, 1] = dy;
            this.m_matrix[3, 2] = dz;
            return this;
        }
        /// <summary>
        /// 矩阵乘法
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public CMatrix3D MulMatrix(CMatrix3D matrix)
        {
            CMatrix3D result = new CMatrix3D();
            // Each entry result[i, j] is row i of this matrix dotted with column j of the
            // argument, so the product is this × matrix. With row vectors, this transform is
            // applied first.
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    result.Matrix3D[i, j] =
                          this.m_matrix[i, 0] * matrix.Matrix3D[0, j] + this.m_matrix[i, 1] * matrix.Matrix3D[1, j]
                        + this.m_matrix[i, 2] * matrix.Matrix3D[2, j] + this.m_matrix[i, 3] * matrix.Matrix3D[3, j];
                }

            return result;
        }



        /// <summary>
        /// Computes the same product as MulMatrix. Both operands are left unchanged and a new
        /// instance is returned.
        /// </summary>
        public static CMatrix3D operator *(CMatrix3D matrix1, CMatrix3D matrix2)
        {
            CMatrix3D result = new CMatrix3D();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    result.Matrix3D[i, j] =
                          matrix1.Matrix3D[i, 0] * matrix2.Matrix3D[0, j] + matrix1.Matrix3D[i, 1] * matrix2.Matrix3D[1, j]
                        + matrix1.Matrix3D[i, 2] * matrix2.Matrix3D[2, j] + matrix1.Matrix3D[i, 3] * matrix2.Matrix3D[3, j];
                }
            return result;
        }

        /// <summary>
        /// 点的坐标变换
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="Z"></param>
        public void TransformPoint(ref double X, ref double Y, ref double Z)
        {
            // Row-vector product: each output component c is X*m[0,c] + Y*m[1,c] + Z*m[2,c] +
            // m[3,c].
            double tx = X * this.m_matrix[0, 0] + Y * this.m_matrix[1, 0] + Z * this.m_matrix[2, 0] + this.m_matrix[3, 0];
            double ty = X * this.m_matrix[0, 1] + Y * this.m_matrix[1, 1] + Z * this.m_matrix[2, 1] + this.m_matrix[3, 1];
            double tz = X * this.m_matrix[0, 2] + Y * this.m_matrix[1, 2] + Z * this.m_matrix[2, 2] + this.m_matrix[3, 2];
            double t = X * this.m_matrix[0, 3] + Y * this.m_matrix[1, 3] + Z * this.m_matrix[2, 3] + this.m_matrix[3, 3];
            // Homogeneous divide. Matrices from CreateTransfMatrix, CreateRotateMatrix and
            // GetAntiMatrix keep column 3 at (0, 0, 0, 1), so t is 1 for them. If t is 0, double
            // division gives infinity or NaN.
            tx = tx / t; ty = ty / t; tz = tz / t;
            X = tx;
            Y = ty;
            Z = tz;
        }
        /// <summary>
        /// 求矩阵的逆矩阵
        /// </summary>
        public CMatrix3D GetAntiMatrix()			//求矩阵的逆矩阵
        {
            // This is the determinant of the upper-left 3×3 block only, expanded by the rule of
            // Sarrus. The method therefore inverts affine matrices whose column 3 is (0, 0, 0, 1).
            double det = m_matrix[0, 0] * m_matrix[1, 1] * m_matrix[2, 2] + m_matrix[0, 1] * m_matrix[1, 2] * m_matrix[2, 0]
                + m_matrix[0, 2] * m_matrix[1, 0] * m_matrix[2, 1] - m_matrix[0, 2] * m_matrix[1, 1] * m_matrix[2, 0]
                - m_matrix[0, 1] * m_matrix[1, 0] * m_matrix[2, 2] - m_matrix[0, 0] * m_matrix[1, 2] * m_matrix[2, 1];		//计算行列式det
            // The result starts as identity, which keeps column 3 at (0, 0, 0, 1). When the
            // determinant is within 1e-6 of zero, this identity is returned unchanged.
            CMatrix3D tempmatrix = new CMatrix3D();
            if (Math.Abs(det) > 0.000001f)	// det不为0
            {
                double dt = 1.0 / det;
                // Each entry of the inverted 3×3 block is a cofactor of the transposed block
                // divided by the determinant (the adjugate method).
                tempmatrix.Matrix3D[0, 0] = (m_matrix[1, 1] * m_matrix[2, 2] - m_matrix[1, 2] * m_matrix[2, 1]) * dt;
                tempmatrix.Matrix3D[0, 1] = (m_matrix[0, 2] * m_matrix[2, 1] - m_matrix[0, 1] * m_matrix[2, 2]) * dt;
                tempmatrix.Matrix3D[0, 2] = (m_matrix[0, 1] * m_matrix[1, 2] - m_matrix[0, 2] * m_matrix[1, 1]) * dt;
                tempmatrix.Matrix3D[1, 0] = (m_matrix[1, 2] * m_matrix[2, 0] - m_matrix[1, 0] * m_matrix[2, 2]) * dt;
                tempmatrix.Matrix3D[1, 1] = (m_matrix[0, 0] * m_matrix[2, 2] - m_matrix[0, 2] * m_matrix[2, 0]) * dt;
                tempmatrix.Matrix3D[1, 2] = (m_matrix[0, 2] * m_matrix[1, 0] - m_matrix[0, 0] * m_matrix[1, 2]) * dt;
                tempmatrix.Matrix3D[2, 0] = (m_matrix[1, 0] * m_matrix[2, 1] - m_matrix[1, 1] * m_matrix[2, 0]) * dt;
                tempmatrix.Matrix3D[2, 1] = (m_matrix[0, 1] * m_matrix[2, 0] - m_matrix[0, 0] * m_matrix[2, 1]) * dt;
                tempmatrix.Matrix3D[2, 2] = (m_matrix[0, 0] * m_matrix[1, 1] - m_matrix[0, 1] * m_matrix[1, 0]) * dt;
                // The inverse translation row is −t · R⁻¹, where t is row 3 of this matrix.
                // Example: for a pure translation (5, 0, 0), R⁻¹ is identity and the new row 3
                // becomes (−5, 0, 0).
                tempmatrix.Matrix3D[3, 0] = -(m_matrix[3, 0] * tempmatrix.Matrix3D[0, 0] + m_matrix[3, 1] * tempmatrix.Matrix3D[1, 0] + m_matrix[3, 2] * tempmatrix.Matrix3D[2, 0]);
                tempmatrix.Matrix3D[3, 1] = -(m_matrix[3, 0] * tempmatrix.Matrix3D[0, 1] + m_matrix[3, 1] * tempmatrix.Matrix3D[1, 1] + m_matrix[3, 2] * tempmatrix.Matrix3D[2, 1]);
                tempmatrix.Matrix3D[3, 2] = -(m_matrix[3, 0] * tempmatrix.Matrix3D[0, 2] + m_matrix[3, 1] * tempmatrix.Matrix3D[1, 2] + m_matrix[3, 2] * tempmatrix.Matrix3D[2, 2]);
            }
            return tempmatrix;
        }
        /// <summary>
        /// 产生矩阵
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="dz"></param>
        /// <param name="dDirX"></param>
        /// <param name="dDirY"></param>
        /// <param name="dDirZ"></param>
        /// <param name="angleJ"></param>
        /// <returns></returns>
        public CMatrix3D CreateRotateMatrix(double dx, double dy, double dz, double dDirX, double dDirY, double dDirZ, double angleJ)	//产生转换矩阵
        {
            double a;
            // Converts degrees to radians, so 90 becomes about 1.5708.
            a = angleJ * 3.141592654 / 180;
            // Resets this instance to identity. The zero-direction early return below hands back
            // this same identity instance.
            IdenticalMatrix();
            //先平移
            double[] pmatrix ={1.0,0.0,0.0,0.0,
                     0.0,1.0,0.0,0.0,
                     0.0,0.0,1.0,0.0,
                     0.0,0.0,0.0,1.0};
            // Moves the pivot (dx, dy, dz) to the origin, so the rotation turns about an axis that
            // passes through that point.
            pmatrix[12] = -dx;
            pmatrix[13] = -dy;
            pmatrix[14] = -dz;
            //绕Y轴旋转
            double len = Math.Sqrt(dDirX * dDirX + dDirY * dDirY + dDirZ * dDirZ);
            double cosJ;
            double sinJ;
            double cos_a;
            double[] yRotmatrix;
            double[] yAntimatrix;
            double[] yDirMatrix ={1.0,0.0,0.0,0.0,
                      0.0,1.0,0.0,0.0,
                      0.0,0.0,1.0,0.0,
                      0.0,0.0,0.0,1.0};
            double[] yAntiDirMatrix ={1.0,0.0,0.0,0.0,
                         0.0,1.0,0.0,0.0,
                         0.0,0.0,1.0,0.0,
                         0.0,0.0,0.0,1.0};
            // A zero-length direction gives no axis, so the identity instance is returned instead
            // of a rotation.
            if (len == 0)
            {
                return this;
            }
            // These are the x, y and z components of the unit axis direction, despite the
            // angle-like names.
            cosJ = dDirX / len;
            sinJ = dDirY / len;
            cos_a = dDirZ / len;
            // Components smaller than 1e-5 in magnitude are snapped to exactly zero, so nearly
            // axis-aligned directions build clean matrices.
            if (cosJ < 0.00001 && cosJ > -0.00001)
            {
                cosJ = 0;
            }
            if (sinJ < 0.00001 && sinJ > -0.00001)
            {
                sinJ = 0;
            }
            if (cos_a < 0.00001 && cos_a > -0.00001)
            {
                cos_a = 0;
            }
            // len1 is the length of the axis's projection onto the YZ plane. After the X rotation,
            // the axis becomes (cosJ, 0, len1).
            double len1 = Math.Sqrt(sinJ * sinJ + cos_a * cos_a);

            // This rotation about Y takes (cosJ, 0, len1) onto (0, 0, 1). yAntimatrix is its
            // transpose, which undoes it.
            yRotmatrix = new double[]{len1,0.0,cosJ,0.0,
                  0.0,1.0,0.0,0.0,
                  -cosJ,0.0,len1,0.0,
                  0.0,0.0,0.0,1.0};
            yAntimatrix = new double[]{len1,0.0,-cosJ,0.0,
                   0.0,1.0,0.0,0.0,
                   cosJ,0.0,len1,0.0,
                   0.0,0.0,0.0,1.0};
            // When len1 is 0, the axis already lies along X. The X rotations then stay identity,
            // and the Y rotation alone, with cosJ = ±1, turns the axis onto Z.
            if (len1 > 0 || len1 < 0)
            {
                // This rotation about X removes the y component: (cosJ, sinJ, cos_a) maps to
                // (cosJ, 0, len1). yAntiDirMatrix is its inverse.
                yDirMatrix[5] = cos_a / len1;
                yDirMatrix[6] = sinJ / len1;
                yDirMatrix[9] = -sinJ / len1;
                yDirMatrix[10] = cos_a / len1;

                yAntiDirMatrix[5] = cos_a / len1;
                yAntiDirMatrix[6] = -sinJ / len1;
                yAntiDirMatrix[9] = sinJ / len1;
                yAntiDirMatrix[10] = cos_a / len1;
            }
            //绕Z轴旋转
            double[] zRotmatrix = { Math.Cos(a), Math.Sin(a), 0.0, 0.0,
									-Math.Sin(a), Math.Cos(a), 0.0, 0.0,
									0.0, 0.0, 1.0, 0.0,
									0.0, 0.0, 0.0, 1.0 };
            //平移
            double[] antimatrix ={1.0,0.0,0.0,0.0,
                      0.0,1.0,0.0,0.0,
                      0.0,0.0,1.0,0.0,
                      0.0,0.0,0.0,1.0};
            // Translates back so the pivot returns to (dx, dy, dz).
            antimatrix[12] = dx;
            antimatrix[13] = dy;
            antimatrix[14] = dz;

            CMatrix3D matrix1 = new CMatrix3D(pmatrix);
            CMatrix3D matrix2 = new CMatrix3D(antimatrix);

            CMatrix3D yRotationMatrix = new CMatrix3D(yDirMatrix);
            CMatrix3D yRotationTspMatrix = new CMatrix3D(yAntiDirMatrix);
            CMatrix3D yRotationModelMatrix = new CMatrix3D(yRotmatrix);
            CMatrix3D yRotation_ModelMatrix = new CMatrix3D(yAntimatrix);
            CMatrix3D zRotationMatrix = new CMatrix3D(zRotmatrix);
            IdenticalMatrix();
            // Read left to right, the steps applied are: move the pivot to the origin, align the
            // axis with Z, rotate by the angle about Z, undo the alignment, and move back.
            // Example: for axis (0, 0, 1) both alignments are identity, so this is a plain Z
            // rotation about the pivot.
            CMatrix3D result = matrix1 * yRotationMatrix * yRotationModelMatrix * zRotationMatrix * yRotation_ModelMatrix * yRotationTspMatrix * matrix2;
            // This instance is identity at this point, so the product equals the composite. A new
            // instance is returned and this one stays identity.
            result = this * result;
            return result;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void IdenticalMatrix()
        {
            for (uint i = 0; i < 4; i++)
                for (uint j = 0; j < 4; j++)
                    if (i == j) this.m_matrix[i, j] = 1.0;
                    else this.m_matrix[i, j] = 0.0;
        }
        #endregion
        #region "序列化"
        /// <summary>
        /// 将matrix转换为字符串
        /// </summary>
        public string GetString()
        {
            // Writes 16 values row by row, each followed by a comma, so the text ends with a
            // trailing comma. Numbers use the invariant culture's format.
            string value = "";
            string tmpValue = "";
            for (uint i = 0; i < 4; i++)
                for (uint j = 0; j < 4; j++)
                {
                    tmpValue = m_matrix[i, j].ToString(CultureInfo.InvariantCulture);
                    value = value + tmpValue + ",";
                }
            return value;
        }
        /// <summary>
        /// 将字符串转换为matrix
        /// </summary>
        /// <param name="strMatrix"></param>
        public void SetString(string strMatrix)
        {
            string[] strGrp;
            string strValue = "";
            float fValue = 0;
            // The trailing comma written by GetString yields a 17th empty field, which is never
            // read. Fewer than 16 fields throws IndexOutOfRangeException.
            strGrp = strMatrix.Split(',');
            for (uint i = 0; i < 4; i++)
                for (uint j = 0; j < 4; j++)
                {
                    strValue = strGrp[i * 4 + j];
                    // Each value passes through float, so entries that need more than single
                    // precision come back rounded. Text that is not a number throws
                    // FormatException.
                    fValue = Convert.ToSingle(strValue, CultureInfo.InvariantCulture);
                    m_matrix[i, j] = fValue;
                }
        }
        #endregion
    }
}
