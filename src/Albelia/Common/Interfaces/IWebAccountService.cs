using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
    /// <summary>
    /// The web member account service 008's account tools look up; they call none of its members.
    /// </summary>
    public interface IWebAccountService : IService
    {
    }
}
