/*
 * Carries a single long id as a value-type payload, with no other fields.
 */
namespace EatMe.DeathEffect
{
    public struct DeathData
    {
        public long id;
    }
}
