/*
 * Tints UI mesh vertices from bottomColor to topColor by height. A first pass finds the lowest and
 * highest y, then a second pass sets each vertex's color from its position in that range.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Gradient : BaseVertexEffect 
{
	
	[SerializeField]
	private Color32		topColor    = Color.white;
	[SerializeField]
	private Color32		bottomColor = Color.black;
	
	public override void ModifyVertices(List<UIVertex> vertexList)
	{
		if (!IsActive())
		{
			return;
		}
		
		int count = vertexList.Count;
		if (count > 0)
		{
			//获取顶点最高和最底部的y值
			float bottom = vertexList[0].position.y;
			float top = vertexList[0].position.y;
			for(int i = 1; i < count; i++)
			{
				float y = vertexList[i].position.y;
				if(y > top)
				{
					top = y;
				}
				else if(y < bottom)
				{
					bottom = y;
				}
			}
			
			//计算实际y值范围
			float Range = top - bottom;
			for(int i = 0; i < count; i++)
			{
				UIVertex uiVertex = vertexList[i];
				// Example: with bottom 0 and top 40, a vertex at y 10 gets a quarter of the way
				// from bottomColor to topColor.
				uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottom)/Range);
				vertexList[i] = uiVertex;
			}
		}
	}
	
}
