/*
 * Serializable session settings that add a player life count to the base session data.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;


[Serializable]
public class JumpJumpSessionInfo : SessionInfo
{
    public int NumberOfLives;
}
