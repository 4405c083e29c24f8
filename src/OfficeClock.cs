/*
 * Each frame rotates the hour, minute and optional second hands to the local system time, sweeping
 * smoothly in analog mode or stepping in whole units otherwise.
 */
using System;
using UnityEngine;

public class OfficeClock : MonoBehaviour {
	/// <summary>
	/// Degrees per unit: 30 per hour puts 12 hours on one turn, and 6 per minute or second puts 60
	/// on one turn.
	/// </summary>
	protected const float hours_to_degrees = 30f;
	protected const float minutes_to_degrees = 6f;
	protected const float seconds_to_degrees = 6f;
	public Transform hours;
	public Transform minutes;
	public Transform seconds;
	public bool analog;
	private void Update () {
		if (analog) {
			TimeSpan timespan = DateTime.Now.TimeOfDay;
			// Angles are negated so the hands turn clockwise; the Total values keep fractions,
			// e.g. 3:30 gives 3.5 h and -105°.
			hours.localRotation = Quaternion.Euler(0f, 0f, (float)(timespan.TotalHours) * -OfficeClock.hours_to_degrees);
			minutes.localRotation = Quaternion.Euler(0f, 0f, (float)(timespan.TotalMinutes) * -OfficeClock.minutes_to_degrees);
			// Unity's object-to-bool check skips this hand when none is assigned.
			if (seconds) {
				seconds.localRotation = Quaternion.Euler(0f, 0f, (float)(timespan.TotalSeconds) * -OfficeClock.seconds_to_degrees);
			}
		} else {
			DateTime time = DateTime.Now;
			hours.localRotation = Quaternion.Euler(0f, 0f, time.Hour * -OfficeClock.hours_to_degrees);
			minutes.localRotation = Quaternion.Euler(0f, 0f, time.Minute * -OfficeClock.minutes_to_degrees);
			if (seconds) {
				seconds.localRotation = Quaternion.Euler(0f, 0f, time.Second * -OfficeClock.seconds_to_degrees);
			}
		}
	}
}
