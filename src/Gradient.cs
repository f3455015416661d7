/*
 * A UI mesh effect that colors a graphic's vertices by height, from bottomColor at the lowest
 * vertex to topColor at the highest, each time Unity rebuilds the mesh.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


	[AddComponentMenu("UI/Effects/Gradient")]
	public class Gradient : BaseMeshEffect
	{
		[SerializeField]
		private Color32 topColor = Color.white;
		[SerializeField]
		private Color32 bottomColor = Color.black;
		
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
			{
				return;
			}

			var vertexList = new List<UIVertex>();
			// The stream lists each triangle's vertices separately, so the mesh is cleared and
			// rebuilt with AddUIVertexTriangleStream.
			vh.GetUIVertexStream(vertexList);

			ModifyVertices(vertexList);
			
			vh.Clear();
			vh.AddUIVertexTriangleStream(vertexList);
		}
		
		public void ModifyVertices(List<UIVertex> vertexList) {
			if (!IsActive()) {
				return;
			}
			
			var count = vertexList.Count;
			if (count > 0)
			{
				// Starting both bounds at vertex 0 lets the scan begin at index 1.
				var bottomY = vertexList[0].position.y;
				var topY = vertexList[0].position.y;
				
				for (int i = 1; i < count; i++)
				{
					var y = vertexList[i].position.y;
					if (y > topY)
					{
						topY = y;
					}
					else if (y < bottomY)
					{
						bottomY = y;
					}
				}

				var uiElementHeight = topY - bottomY;

				for (int i = 0; i < count; i++)
				{
					UIVertex uiVertex = vertexList[i];
					// With bottomY -10 and height 20, a vertex at y 0 gets t 0.5, halfway between
					// the colors. A flat mesh uses t 0 and gets bottomColor, which avoids dividing
					// by zero.
					uiVertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0 ? (uiVertex.position.y - bottomY) / uiElementHeight : 0);
					vertexList[i] = uiVertex;
				}
			}
		}
	}
