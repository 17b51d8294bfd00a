/*
 * Keeps object pools for reused food nodes, with one stack per GObjectStack index. The pop methods
 * return a pooled node refreshed with new UI data, or create one when the pool is empty.
 * pushGObject parks a live node under the global game object, and stopStack disposes everything in
 * the pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				private Stack<GObject>[] _gObjectStacks;
		
				private void startStack ()
				{
						_gObjectStacks = new Stack<GObject>[GObjectStack.Max];
						for (int i = 0; i < GObjectStack.Max; i++) {
								_gObjectStacks [i] = new Stack<GObject> ();
						}
				}
		
				private void stopStack ()
				{
						foreach (Stack<GObject> s in _gObjectStacks) {
								foreach (GObject o in s) {
										o.Dispose ();
								}
								s.Clear ();
						}
				}

				public void pushFoodNode (GObject foodNode)
				{
						pushGObject (foodNode, GObjectStack.FoodNode);
				}

				public FoodNode popFoodNode (FoodUIData uiData)
				{
						Stack<GObject> gs = getStack (GObjectStack.FoodNode);
						if (gs.Count == 0) {
								return FoodNode.CreateInstance (uiData, true);
						}
						FoodNode g = (FoodNode)gs.Pop ();
						g.updateByUIData (uiData);
						return g;
				}

				public void pushFoodCircleNode (GObject foodNode)
				{
						pushGObject (foodNode, GObjectStack.FoodCircleNode);
				}

				public FoodCircleNode popFoodCircleNode (FoodUIData uiData)
				{
						Stack<GObject> gs = getStack (GObjectStack.FoodCircleNode);
						if (gs.Count == 0) {
								return FoodCircleNode.CreateInstance (uiData);
						}
						FoodCircleNode g = (FoodCircleNode)gs.Pop ();
						g.updateByUIData (uiData);
						return g;
				}
	
				public void pushGObject (GObject o, int index)
				{
						// Disposed nodes are dropped rather than pooled.
						if (o.isDisposed || o.displayObject.isDisposed) {
								return;
						}
						Stack<GObject> os = _gObjectStacks [index];
						os.Push (o);
						// Reparents the display object under Global's game object, off this
						// screen's hierarchy.
						if (Global.Instance.gameObject != null) {
								ToolSet.SetParent (o.displayObject.cachedTransform, Global.Instance.gameObject.transform);
						}
				}
	
				/// <summary>
				/// index must be in 0..GObjectStack.Max-1.
				/// </summary>
				public Stack<GObject> getStack (int index)
				{
						return _gObjectStacks [index];
				}
		}
}
