/*
 * Empty interface with no members; implementing it requires nothing.
 */
namespace com.zalrenix.dalretro.poker
{
    public interface IPoker
    {
    }
}
