/*
 * Named server environments; None is 0 and MAX is 6.
 */
namespace BranoVex.Config
{
    public enum ServerConnectionType
    {
        None,
        LOCAL_TEST,
        DEV,
        QA,
        STAGE,
        PROD,
        MAX,
    }
}
