/*
 * Outcome of requesting a ticket from the clan: SUCCESS 0 or HAVE_TO_WAIT 1.
 */
namespace Calleza.Enums
{
    public enum RequestTicketFromClanResult
    {
        SUCCESS,
        HAVE_TO_WAIT,
    }
}
