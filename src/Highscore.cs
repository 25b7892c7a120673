/*
 * Holds one highscore entry, an integer score with its timestamp string, for saving, loading and
 * display.
 */
using UnityEngine;

public class Highscore {
	
	int mScore;
	string mDate;

	public Highscore(int score, string date) {
		mScore = score;
		mDate = date;
	}

	public string getDate() {
		return mDate;
	}

	public void setDate(string date) {
		mDate = date;
	}

	public int getScore() {
		return mScore;
	}

	public void setScore(int score){
		mScore = score;
	}
}
