/*
 * Declares a two-value enumeration of network kinds: ALTEVEL and Undefined.
 */
namespace ALTEVEL.Xbox.Models
{
    public enum NetworkType
    {
        ALTEVEL,
        Undefined
    }
}
