/*
 * One-member contract: implementers provide Initialize, which returns a bool.
 */
namespace RENTAVEX.View
{
    public interface IDash7
    {
        bool Initialize();
    }
}
