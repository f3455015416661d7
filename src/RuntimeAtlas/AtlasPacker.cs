/*
 * Packs rectangles into a fixed area by the maximal-rectangles method, recording only the space
 * still free. The list starts as the whole area. Insert picks the free rectangle that leaves the
 * least area, splits every free rectangle the placed one overlaps into edge strips, then prunes
 * strips that lie inside others.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RuntimeAtlas
{
	/// <summary>
	/// Max-rects bin packer: free space is kept as maximal, possibly overlapping, rectangles.
	/// </summary>
	public class AtlasPacker
	{
		public enum FreeRectChoiceHeuristic
		{
			RectBestAreaFit
		}

		public List<Rect> freeRectangles = new List<Rect>();

		/// <summary>
		/// Rects are placed as given; the atlas copies pixels unrotated.
		/// </summary>
		public AtlasPacker(int width, int height, bool rotations)
		{
			freeRectangles.Add(new Rect(0, 0, width, height));
		}

		/// <summary>
		/// Places a width x height rect; a zero-size rect means it did not fit.
		/// </summary>
		public Rect Insert(int width, int height, FreeRectChoiceHeuristic method)
		{
			Rect best = new Rect();
			float bestArea = float.MaxValue;
			float bestShort = float.MaxValue;
			for (int i = 0; i < freeRectangles.Count; i++)
			{
				Rect free = freeRectangles[i];
				if (free.width < width || free.height < height)
					continue;
				// The method argument is not read; ties on leftover area go to the smaller
				// leftover side. For a 10x10 request, a 12x20 free rect leaves area 140 and short
				// side 2.
				float area = free.width * free.height - width * height;
				float shortSide = Mathf.Min(free.width - width, free.height - height);
				if (area < bestArea || (area == bestArea && shortSide < bestShort))
				{
					best = new Rect(free.x, free.y, width, height);
					bestArea = area;
					bestShort = shortSide;
				}
			}
			// best stays zero-sized when nothing fits, which is what callers test; a zero-size
			// request also returns here without changing the list.
			if (best.width == 0 || best.height == 0)
				return best;

			for (int i = 0; i < freeRectangles.Count; i++)
			{
				if (SplitFreeNode(freeRectangles[i], best))
				{
					freeRectangles.RemoveAt(i);
					i--;
				}
			}
			PruneFreeList();
			return best;
		}

		bool SplitFreeNode(Rect free, Rect used)
		{
			// Rects that only share an edge do not overlap and stay whole, for example free
			// spanning x 0..10 and used spanning x 10..20.
			if (used.x >= free.xMax || used.xMax <= free.x || used.y >= free.yMax || used.yMax <= free.y)
				return false;
			if (used.x < free.xMax && used.xMax > free.x)
			{
				if (used.y > free.y && used.y < free.yMax)
					freeRectangles.Add(new Rect(free.x, free.y, free.width, used.y - free.y));
				if (used.yMax < free.yMax)
					freeRectangles.Add(new Rect(free.x, used.yMax, free.width, free.yMax - used.yMax));
			}
			if (used.y < free.yMax && used.yMax > free.y)
			{
				if (used.x > free.x && used.x < free.xMax)
					freeRectangles.Add(new Rect(free.x, free.y, used.x - free.x, free.height));
				if (used.xMax < free.xMax)
					freeRectangles.Add(new Rect(used.xMax, free.y, free.xMax - used.xMax, free.height));
			}
			return true;
		}

		void PruneFreeList()
		{
			for (int i = 0; i < freeRectangles.Count; i++)
			{
				for (int j = i + 1; j < freeRectangles.Count; j++)
				{
					if (Contains(freeRectangles[j], freeRectangles[i]))
					{
						// Removing i shifts the list down, so i-- with break compares again from
						// the rect that now sits at i.
						freeRectangles.RemoveAt(i);
						i--;
						break;
					}
					if (Contains(freeRectangles[i], freeRectangles[j]))
					{
						freeRectangles.RemoveAt(j);
						j--;
					}
				}
			}
		}

		static bool Contains(Rect outer, Rect inner)
		{
			return inner.x >= outer.x && inner.y >= outer.y && inner.xMax <= outer.xMax && inner.yMax <= outer.yMax;
		}
	}
}
