using System;
using System.Data;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 数据列说明的方法和属性
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientDataColumn
    {
        /// <summary>
        /// 数据列名
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 数据列标题
        /// </summary>
        string Caption { get; set; }
    }

    /// <summary>
    /// 数据列说明集合
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientDataColumnList
    {
        /// <summary>
        /// 数据列个数
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 根据下标获取对应的数据列
        /// </summary>
        IClientDataColumn this[int AIndex] { get; }

        /// <summary>
        /// 根据数据列名获取对应的数据列
        /// </summary>
        /// <param name="AColName">数据列名</param>
        /// <returns>对应的数据列</returns>
        IClientDataColumn Items(string AColName);

        /// <summary>
        /// 检查是否包含某个数据列
        /// </summary>
        /// <param name="AColName">数据列名</param>
        /// <returns>是否包含该数据列</returns>
        bool Contains(string AColName);

        /// <summary>
        /// 获取数据列的下标
        /// </summary>
        /// <param name="AColName">数据列名</param>
        /// <returns>数据列下标</returns>
        int IndexOf(string AColName);
    }

    /// <summary>
    /// 数据行和数据集中行记录的主要属性和方法
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientDataRow
    {
        /// <summary>
        /// 根据数据列名检查该数据列值是否为空值
        /// </summary>
        /// <param name="AColName">数据列名</param>
        /// <returns>数据列值是否为空值</returns>
        bool IsNull(string AColName);

        /// <summary>
        /// 根据行记录列下标获取该列的数据值
        /// </summary>
        object this[int AIndex] { get; }

        /// <summary>
        /// 根据数据列名获取该列的数据值
        /// </summary>
        /// <param name="AColName">数据列名</param>
        /// <returns>数据列的数据值</returns>
        object GetValue(string AColName);

        /// <summary>
        /// 根据数据列名设置该数据列对应的值
        /// </summary>
        /// <param name="AColName">数据列名</param>
        /// <param name="AValue">数据列值</param>
        void SetValue(string AColName, object AValue);

        /// <summary>
        /// 所属的数据集
        /// </summary>
        IClientDataTable DataTable { get; }

        /// <summary>
        /// 从记录集中删除该行记录
        /// </summary>
        void Delete();

        /// <summary>
        /// 接受对行记录的修改
        /// </summary>
        void AcceptChanges();

        /// <summary>
        /// 取消对行记录的修改
        /// </summary>
        void CancelChanges();
    }

    /// <summary>
    /// 数据集的主要属性和方法
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientDataTable
    {
        /// <summary>
        /// 数据列说明集合
        /// </summary>
        IClientDataColumnList Columns { get; }

        /// <summary>
        /// 记录行数
        /// </summary>
        int RowCount { get; }

        /// <summary>
        /// 数据集表名
        /// </summary>
        string TableName { get; set; }

        /// <summary>
        /// 数据集表别名
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// 根据数据集的结构创建一行记录
        /// </summary>
        /// <returns>创建的记录行</returns>
        IClientDataRow CreateRow();

        /// <summary>
        /// 往记录集中添加新行记录
        /// </summary>
        /// <param name="ARow">添加的新记录</param>
        void AddRow(IClientDataRow ARow);

        /// <summary>
        /// 获取某行记录
        /// </summary>
        /// <param name="AIndex">记录下标</param>
        /// <returns>获取到的记录行</returns>
        IClientDataRow GetRow(int AIndex);

        /// <summary>
        /// 从记录集中删除某行记录
        /// </summary>
        /// <param name="ARow">删除的记录行</param>
        void RemoveRow(IClientDataRow ARow);        

        /// <summary>
        /// 设置数据集的主键
        /// </summary>
        /// <param name="AKeys">数据集的主键数组</param>
        void SetPrimaryKey(string[] AKeys);

        /// <summary>
        /// 检查数据集记录中是否包含某个主键值的记录
        /// </summary>
        /// <param name="AKeys">主键数组(object[])</param>
        bool Contains(object[] AKeys);

        /// <summary>
        /// 查找数据集中某行记录对象
        /// </summary>
        /// <param name="AKeys">键值</param>
        /// <returns>返回数据集中某行记录对象</returns>
        IClientDataRow Find(object[] AKeys);

        /// <summary>
        /// 查找数据集中某行记录对象
        /// </summary>
        /// <param name="ARow">记录行</param>
        /// <returns>返回数据集中某行记录对象的下标</returns>
        int IndexOf(IClientDataRow ARow);

        /// <summary>
        /// 查找数据集中某行记录对象
        /// </summary>
        /// <param name="AKeys">键值</param>
        /// <returns>返回数据集中某行记录对象的下标</returns>
        int Index(object[] AKeys);

        /// <summary>
        /// 接受数据集记录行的改变
        /// </summary>
        void AcceptChanges();

        /// <summary>
        /// 取消数据集记录行的改变
        /// </summary>
        void CancelChanges();

        /// <summary>
        /// 对数据集进行排序（列之间为,号隔开，例如:ASN,DESC）
        /// </summary>
        /// <param name="ASort">排序对应的字段和排序方式</param>
        void Sort(string ASort);

        /// <summary>
        /// 对数据集进行依据多列中的排序（列之间为,号隔开，例如:ASN,DESC）
        /// </summary>
        /// <param name="AMultiColFlag">多列排序标志</param>
        /// <param name="AFieldName">字段名</param>
        /// <param name="ASort">排序对应的字段和排序方式</param>
        void MultiColSort(bool AMultiColFlag, string AFieldName, string ASort);

        /// <summary>
        /// 查找数据集中符合表达式的记录行
        /// </summary>
        /// <param name="AConditionExp">查找表达式</param>
        /// <returns>数据集中匹配查找条件的记录行</returns>
        IClientDataRow[] Select(string AConditionExp);

        /// <summary>
        /// 按照某个字段排序查找数据集中符合表达式的记录行
        /// </summary>
        /// <param name="AConditionExp">查找表达式</param>
        /// <param name="ASort">排序对应的字段和排序方式</param>
        /// <returns>数据集中排序之后的，匹配查找条件的记录行</returns>
        IClientDataRow[] Select_Sort(string AConditionExp, string ASort);

        /// <summary>
        /// 根据数据行的状态获取数据
        /// </summary>
        /// <param name="ARowState">数据行状态</param>
        /// <returns>数据据集</returns>
        IClientDataTable GetChanges(int ARowState);

        /// <summary>
        /// 获取更改的数据
        /// </summary>        
        /// <returns>更改的数据</returns>
        byte[] GetChangeData();
        /// <summary>
        /// 将数据集转成二进制（内存数据集序列化）用于网络传输
        /// </summary>
        /// <returns>二进制（内存数据集序列化）</returns>
        byte[] ToBytes();

        /// <summary>
        /// 检查数据集是否发生了修改
        /// </summary>
        bool IsModified { get; }
    }

    /// <summary>
    /// 客户端应用数据集集合
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientDataTableList
    {
        /// <summary>
        /// 数据集个数
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 按照下标获取对应的数据集
        /// </summary>
        IClientDataTable this[int AIndex] { get; }

        /// <summary>
        /// 根据数据集表名获取数据集
        /// </summary>
        /// <param name="ATableName">数据集表名</param>
        /// <returns>返回查找到的数据集</returns>
        IClientDataTable GetTable(string ATableName);

        /// <summary>
        /// 检查是否包含某个数据集
        /// </summary>
        /// <param name="ATableName">数据集表名</param>
        /// <returns>是否包含该数据集</returns>
        bool Contains(string ATableName);

        /// <summary>
        /// 接受对数据集的修改
        /// </summary>
        void AcceptChanges();

        /// <summary>
        /// 取消对数据集的修改
        /// </summary>
        void CancelChanges();
    }
}
