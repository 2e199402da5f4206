/*
 * Internal enum of four marital states, Single through Partnered, numbered 0 to 3.
 */
namespace AmaCheck
{
    internal enum MaritalStatus
    {
        Single = 0,
        Married = 1,
        Divorced = 2,
        Partnered = 3,
    }
}
