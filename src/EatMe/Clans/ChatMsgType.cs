namespace EatMe.Clans
{
    /// <summary>
    /// Kind of a clan chat entry: a chat message, a ticket request or a join request.
    /// </summary>
    public enum ChatMsgType
    {
        MSG,
        TICKET_REQUEST,
        JOIN_REQUEST,
    }
}
