/*
 * COM-visible contracts for the report client. IClientReportService is the entry point: it returns
 * IReportInfo entries and an IReportGlobalSetting that leads to the six IReportSizeSettiing
 * values. Dual interfaces can be called both through the vtable and through IDispatch. IReportList
 * and IRegisterReportType carry no COM interface attribute.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;



namespace TalbeRex
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IReportGlobalSetting
    {
        IReportSizeSettiing ReportSizeSettiing { get;}
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public  interface IReportInfo
    {
        int ReportID { get;}
        string Caption { get;}
        string Title { get;}
        bool Visible { get;}
        string TemplatePath { get; }
        string RightObjectID { get; }
        string RightID { get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public  interface IReportSizeSettiing
    {
        double Width { get;}
        double Height { get; }
        double Left { get;}
        double Right { get;}
        double Top { get; }
        double Bottom { get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientReportService
    {
        int Count { get; }
        /// <summary>
        /// Index into the list as filtered by report type.
        /// </summary>
        IReportInfo this[int AIndex] { get; }
        IReportGlobalSetting ReportGlobalSetting { get; }
        /// <summary>
        /// Returns null when the ID is not in the filtered list.
        /// </summary>
        IReportInfo FindReport(int AReportID);
        /// <summary>
        /// Returns null when there is no local user or the server returns nothing.
        /// </summary>
        IClientDataTableList AskTable(int AReportID, string ARightObjectKey, IDataParameterList AParams);
    }

    public interface IReportList
    {
        int Count { get; }
        IReportInfo this[int AIndex] { get; }
        IReportInfo FindReport(int AReportID);
    }

    public interface IRegisterReportType
    {
        /// <summary>
        /// Limits which report type the service lists.
        /// </summary>
        void RegisterReportType(string ARegisterType); 
    }

}
