/*
 * Enumerates a game's outcome: zero means unknown, then won, lost and tied.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;
using Trace = System.Diagnostics.Trace;
using BattleNet;
using PegasusGame;


namespace Elrevex
{
    enum GameResult
    {
        UNKNOW = 0, 
        WON = 1, 
        LOST = 2, 
        TIED = 3
    }
}
