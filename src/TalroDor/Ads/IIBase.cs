/*
 * An empty interface, so implementing it requires no members.
 */
namespace TalroDor.Ads
{
    public interface IIBase
    {
    }
}
