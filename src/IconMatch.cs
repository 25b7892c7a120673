/*
 * Describes one run of matching icons. It records a horizontal or vertical match type, the column
 * and row, how many icons match, a start offset of 0 or 1, a lane and an icon type. It turns these
 * into consecutive icon indexes, using two indexes per column or row, and counts how many of those
 * two-index clusters the run touches.
 */
using UnityEngine;

public class IconMatch {
	
	/// <summary>
	/// Plain string identifiers for the match direction and the lane. Callers compare or store them
	/// as values of mMatchType and mLaneType.
	/// </summary>
	public static string HORIZONTAL_MATCH = "horizontalMatch";
	public static string VERTICAL_MATCH = "verticalMatch";
	
	public static string UPPER_LANE = "upperLane";
	public static string LOWER_LANE = "lowerLane";
	public static string LEFT_LANE = "leftLane";
	public static string RIGHT_LANE = "rightLane";
	
	private string mMatchType;
	private int mHowManyMatchingIcons;
	private int mColumnNumber;
	private int mRowNumber;
	private int mIconStartIndex;
	private string mLaneType;
	private string mIconType;
	
	public IconMatch(string matchType, int columnNumber, int rowNumber, int howManyMatchingIcons, int iconStartIndex, string laneType, string iconType) {
		setMatchType(matchType);
		setColumnNumber(columnNumber);
		setRowNumber(rowNumber);
		setHowManyMatchingIcons(howManyMatchingIcons);
		setIconStartIndex(iconStartIndex);
		setLaneType(laneType);
		setIconType(iconType);
	}
	
	/// <summary>
	/// Indexes start at column × 2, plus 1 when the start offset is 1, and run for the match
	/// length. Example: column 2, offset 1 and three icons give 5, 6 and 7.
	/// </summary>
	public int[] getHorizontalIconIndexCollection() {
		int howManyParts = getHowManyMatchingIcons();
		
		int[] iconIndexes = new int [howManyParts];
		
		int startIndex = getColumnNumber() * 2;
		
		if( getIconStartIndex() == 1 ) {
			startIndex++;
		}
		
		for( int i = 0; i < howManyParts; i++ ){
			iconIndexes[i] = startIndex + i;
		}
		
		return iconIndexes;
	}
	
	/// <summary>
	/// Same rule as the horizontal case, but based on the row. For example, row 0 with offset 0 and
	/// three icons gives 0, 1 and 2.
	/// </summary>
	public int[] getVerticalIconIndexCollection() {
		int howManyParts = getHowManyMatchingIcons();
		
		int[] iconIndexes = new int [howManyParts];
		
		int startIndex = getRowNumber() * 2;
		
		if( getIconStartIndex() == 1 ) {
			startIndex++;
		}
		
		for( int i = 0; i < howManyParts; i++ ){
			iconIndexes[i] = startIndex + i;
		}
		
		return iconIndexes;
	}
	
	/// <summary>
	/// Counts two-index clusters covered by the run. With offset 0, an odd length rounds up: 3
	/// icons give 3/2 + 1 = 2. With offset 1, the first icon fills a cluster alone and the rest are
	/// paired: 4 icons leave 3, giving 3/2 + 1 + 1 = 3. Any other offset returns 0.
	/// </summary>
	public int getHowManyClustersMatchConsistsOf() {
		int howManyClustersMatchConsistsOf = 0;
		
		if( getIconStartIndex() == 0 ) {
			if( getHowManyMatchingIcons() % 2 == 0) {
				howManyClustersMatchConsistsOf = getHowManyMatchingIcons() / 2;
			} else {
				howManyClustersMatchConsistsOf = getHowManyMatchingIcons() / 2 + 1;
			}
		} else if( getIconStartIndex() == 1 ) {
			int howManyIconsAfterFirst = getHowManyMatchingIcons() - 1;
			
			if( howManyIconsAfterFirst % 2 == 0) {
				howManyClustersMatchConsistsOf = howManyIconsAfterFirst / 2 + 1;
			} else {
				howManyClustersMatchConsistsOf = howManyIconsAfterFirst / 2 + 1 + 1;
			}
		}
		
		return howManyClustersMatchConsistsOf;
	}
	
	public string getIconType() {
		return mIconType;
	}
	
	public void setIconType(string iconType) {
		mIconType = iconType;
	}

	public string getLaneType() {
		return mLaneType;
	}

	public void setLaneType(string laneType) {
		mLaneType = laneType;
	}

	public int getIconStartIndex() {
		return mIconStartIndex;
	}

	public void setIconStartIndex(int iconStartIndex) {
		mIconStartIndex = iconStartIndex;
	}

	public string getMatchType() {
		return mMatchType;
	}

	public void setMatchType(string matchType) {
		mMatchType = matchType;
	}

	public int getHowManyMatchingIcons() {
		return mHowManyMatchingIcons;
	}

	public void setHowManyMatchingIcons(int howManyMatchingIcons) {
		mHowManyMatchingIcons = howManyMatchingIcons;
	}

	public int getRowNumber() {
		return mRowNumber;
	}

	public void setRowNumber(int rowNumber) {
		mRowNumber = rowNumber;
	}

	public int getColumnNumber() {
		return mColumnNumber;
	}

	public void setColumnNumber(int columnNumber) {
		mColumnNumber = columnNumber;
	}
}
