/*
 * Direction of a parameter, where Input is the base class default.
 */
namespace FenvaTo.Generic
{
    public enum ParamType
    {
        Input,
        Output
    }
}
