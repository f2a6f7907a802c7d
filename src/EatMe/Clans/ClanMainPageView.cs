/*
 * An empty BasicView subclass acting as the clan main page's view type.
 */
using EatMe.Util;
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;
using Calleza.Enums;

namespace EatMe.Clans {
    public class ClanMainPageView : BasicView {}
}
