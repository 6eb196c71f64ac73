/*
 * A tab manager for the store that adds no members of its own to TabManager.
 */
using UnityEngine;

using tangent.tomrun;
using tangent.tomrun.ui;
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.ui.lobby;

namespace tangent.tomrun.ui.lobby.store
{
    public class Store : TabManager
    {
    }
}
