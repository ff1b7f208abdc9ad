/*
 * Holds string constants naming event types, so senders and listeners compare the same values;
 * being const, they are fixed at compile time.
 */
using UnityEngine;

namespace LormeVel.FLE
{
	public class BaseEvent{
		

		public const string READY 		               = "ready";
		public const string LOADED 		               = "loaded";
		public const string FAILED 		               = "failed";
		public const string CHANGED                    = "changed";
		public const string COMPLETE 		           = "complete";
		public const string INITIALIZED                = "initialized";
		public const string NO                         = "no";
		public const string YES                        = "yes";
		public const string OPEN                       = "open";
		/// <summary>
		/// The value is "close", not "closed", so compare against this constant rather than a
		/// literal.
		/// </summary>
		public const string CLOSED                     = "close";
		public const string CLICK                      = "click";
		public const string DOUBLE_CLICK               = "double_click";

		/// <summary>
		/// Animation events pair a start and a completion name.
		/// </summary>
		public const string ANIMATION_STARTED          = "animation_started";
		public const string ANIMATION_COMPLETE         = "animation_complete"; 

	}
}
