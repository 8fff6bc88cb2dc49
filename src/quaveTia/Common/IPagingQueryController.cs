namespace quaveTia.Common
{
    /// <summary>
    /// 接口说明：
    /// 分页查询控制器接口，可以自动填充分页数量
    /// </summary>
    public interface IPagingQueryController
    {
        /// <summary>
        /// 是否启用本地缓存
        /// </summary>
        bool IsEnableCache { get; set; }

        /// <summary>
        /// 设置请求数据
        /// </summary>
        /// <param name="ARequestData">设置请求数据</param>
        void SetRequestData(SRequestData ARequestData);

        /// <summary>
        /// 清空所有设置
        /// </summary>
        void Clear();

        /// <summary>
        /// 获取总页数，ATagName为Key,例如tb_statistics_stock_query
        /// 当使用以下方式来同时查询出多个输出参数的总数的时候，使用此方法：
        /// select count(*) as cnt1 from table1;select count(*) as cnt2 from table2;
        /// 当使用以下方式来查询出一个输出参数的总数，使用此种方式：
        /// select count(*) as cnt from table;
        /// 当使用以下方式来查询出一个输出参数的总数，使用此种方式：
        /// select count(*) as cnt from table where name = :param
        /// </summary>
        /// <param name="AKeyName">查询关键字</param>
        /// <returns>总页数</returns>
        int GetPageAmount(string AKeyName);        

        /// <summary>
        /// 获取查询关键字
        /// </summary>
        string KeyName { get; }

        /// <summary>
        /// 每页数量
        /// </summary>
        int PageSize { get; set; }

        /// <summary>
        /// 查询参数集合
        /// </summary>
        IDataParameterList Params { get; }

        /// <summary>
        /// 刷新请求并获取指定ATagName的页数,ATagName为Key,例如tb_statistics_stock_query
        /// 当使用以下方式来同时查询出多个输出参数的总数的时候，使用此方法：
        /// select count(*) as cnt1 from table1;select count(*) as cnt2 from table2;
        /// 当使用以下方式来查询出一个输出参数的总数，使用此种方式：
        /// select count(*) as cnt from table;
        /// 当使用以下方式来查询出一个输出参数的总数，使用此种方式：
        /// select count(*) as cnt from table where name = :param
        /// </summary>
        /// <param name="AKeyName">查询关键字</param>
        /// <param name="ARequestData">请求数据</param>
        void Refresh(string AKeyName, SRequestData ARequestData);

        /// <summary>
        /// 打开指定页的数据,从0开始索引
        /// </summary>
        /// <param name="AIndex">指定页</param>
        void OpenPage(int AIndex);

        /// <summary>
        /// 抓取指定页的数据,从0开始索引
        /// </summary>
        /// <param name="AIndex">指定页</param>
        Data.ExDataTable this[int AIndex]
        {
            // Page indexes start at 0, as in OpenPage and GetData, so valid values run from 0 to
            // the total from GetPageAmount minus one. That total depends on PageSize and on the
            // count(*) query for the key name, so changing either shifts which rows each index
            // covers.
            get;
        }

        /// <summary>
        /// 获取数据，从0开始索引
        /// </summary>
        /// <param name="AIndex">指定页</param>
        /// <returns>返回指定页的数据</returns>
        byte[] GetData(int AIndex);
    }
}
