/*
 * Carries the map item that a click or double-click on the map hit.
 */
using System;

namespace Garvanex.D2D.Maps
{
	public class ItemClickedEvenArgs : EventArgs
	{
		public ItemClickedEvenArgs(MapItem mapItem)
		{
			MapItem = mapItem;
		}

		public MapItem MapItem { get; private set; }
	}
}
