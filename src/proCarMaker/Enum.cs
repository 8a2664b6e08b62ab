/*
 * Small shared enums for axes, facing, run state and the UI layer a panel opens on.
 */
using UnityEngine;

public enum Zhou
{
    x,
    y,
    z
}

namespace proCarMaker
{
    public enum Faceing
    {
        upLow,
        leftRight
    }

    public enum GameState
    {
        Stop,
        Runtime
    }

    public enum panelLevel
    {
        Normal,
        Window,
        Tips,
    }
}
