/*
 * Requires implementers to provide one parameterless reset method.
 */
namespace com.zalrenix.dalretro.data
{
    public interface IData
    {
        void reset();
    }
}
