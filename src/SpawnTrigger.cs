/*
 * Adds nothing to GameTrigger, so it behaves exactly like the base trigger.
 */
using UnityEngine;


public class SpawnTrigger : GameTrigger {
}
