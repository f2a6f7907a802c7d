/*
 * A controller for the event tab that does no setup of its own.
 */
using EatMe.Util;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanMainTabEventController : BasicController<ClanMainTabEventView>
    {
        public ClanMainTabEventController() {}

        public override void Initialize(){}
    }
}
