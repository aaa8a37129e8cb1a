/*
 * Phases a race controller and its start countdown move through, as plain enum values.
 */
namespace Ralleria.Race
{
	public enum RaceControllerActivity { Init, Introduction, Standby, Countdown, Started, Pause, Continue, Finished, FinishedWaitForPlayer, Stopped, Results }
	public enum RaceCountdownActivity { Counting, Done }
}
