/*
 * Declares an empty Game class and an alias for EventManager.EventParams.
 */
using UnityEngine;

using EventParams = EventManager.EventParams;

public class Game {

}
