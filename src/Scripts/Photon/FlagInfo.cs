/*
 * Plain data record with public fields describing a flag, its enemy and its position.
 */
using UnityEngine;

public class FlagInfo
{
	public int FlagType;

	public int EnemyType;

	public string EnemyId = string.Empty;

	public int BubbleColor;

	public float x;

	public float y;

	public float z;

	public int Area;

	public int MultiPlayer;
}
