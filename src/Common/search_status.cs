/*
 * Two search states visible only in this assembly: stopped is 0 and searching is 1.
 */
namespace AmaCheck.Common
{
    internal enum search_status
    {
        SEARCH_STATUS_STOPPED = 0,
        SEARCH_STATUS_SEARCHING = 1,
    }
}
