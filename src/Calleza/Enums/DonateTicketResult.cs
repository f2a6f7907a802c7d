/*
 * Outcomes of donating a ticket, from SUCCESS 0 to UNKNOWN_ERROR 6.
 */
namespace Calleza.Enums
{
    public enum DonateTicketResult
    {
        SUCCESS,
        NO_SUCH_USER,
        NOT_ENOUGH_TICKET,
        REQUEST_EXPIRED,
        NO_ROOM_FOR_MORE_TICKETS,
        LIMIT_EXCEEDED,
        UNKNOWN_ERROR,
    }
}
