/*
 * Builds the map's tile grid. It lists candidate tile coordinates starting at (2, 2), then places
 * half as many random features as width times height on distinct tiles. Every tile left over
 * becomes grass, and tile coordinates are scaled to pixels by the tile size.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace acre6
{
	public static class Populator
	{
		public static Location[] GetLocations(Window window)
		{
			// Example: a 1280×720 back buffer gives width 38 and height 18, so 684 positions and
			// 342 features.
			int width = window.getGraphicsDeviceManager.PreferredBackBufferWidth / Helpers.CONSTANTS_TILESIZE - 2;
			int height = window.getGraphicsDeviceManager.PreferredBackBufferHeight / Helpers.CONSTANTS_TILESIZE - 4;
			int numberOfLocations = (int)(width * height * 0.5f);

			List<Vector2> positions = new List<Vector2> (width * height);
			int x = 2, y = 2;
			// Positions fill row by row, with x wrapping back to 2 when it reaches width, until
			// capacity positions exist.
			for (int i = 0; i < positions.Capacity; i++) {
				Vector2 pos = new Vector2 (x, y);
				positions.Add (pos);
				x++;
				if (x >= width) {
					x = 2;
					y++;
				}
			}

			List<Location> locations = new List<Location> (numberOfLocations);
			for (int i = 0; i < numberOfLocations; i++) {
				int spot = Helpers.random.Next (positions.Count);
				Location generatedLocation = new Location ();
				generatedLocation.SetPosition (new Vector2 (positions [spot].X * Helpers.CONSTANTS_TILESIZE,
					positions [spot].Y * Helpers.CONSTANTS_TILESIZE));
				// Next(100) yields 0–99: 31–99 makes a tree, 21–30 ruins, 11–20 cliffs and 0–10
				// mountains.
				int percent = Helpers.random.Next (100);
				if (percent > 30) {
					generatedLocation.SetType (LocationType.tree);
				} else if (percent > 20) {
					generatedLocation.SetType (LocationType.ruins);
				} else if (percent > 10) {
					generatedLocation.SetType (LocationType.cliffs);
				} else {
					generatedLocation.SetType (LocationType.mountains);
				}

				locations.Add (generatedLocation);
				// Removing the used tile keeps two features from sharing a spot and leaves the
				// rest for grass.
				positions.RemoveAt (spot);
			}

			// Grass
			for (int i = 0; i < positions.Count; i++) {
				Location generatedLocation = new Location ();
				generatedLocation.SetPosition (new Vector2 (positions [i].X * Helpers.CONSTANTS_TILESIZE,
					positions [i].Y * Helpers.CONSTANTS_TILESIZE));
				generatedLocation.SetType (LocationType.grass);
				locations.Add (generatedLocation);
			}

			return locations.ToArray ();
		}
	}
}
