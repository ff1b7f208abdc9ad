/*
 * Declares a serializable session info type that adds no fields to SessionInfo.
 */
using System;

[Serializable]
public class FlipsterSessionInfo : SessionInfo
{
}
