/*
 * Minimal contract with a single parameterless void method, hello.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartTest
    {
        void hello();
    }
}
