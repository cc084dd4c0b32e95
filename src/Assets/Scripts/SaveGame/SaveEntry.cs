/*
 * Groups what a saved game remembers: the last level, checkpoint, theme and environment, and a
 * per-item count table.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveEntry
{
	public int lastLevel = 0;
	public int lastCheckpoint = 0;
	public string lastTheme;
	public string lastEnvironment;
	private Dictionary<string, ItemCount> itemCount = null;
}
