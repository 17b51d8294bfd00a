/*
 * Runs the per-frame loop and the game status machine. GameUpdate, registered with Timers in
 * Awake, advances the model, units and rules, then late-updates the UI and the counters. Status
 * moves from Prepare to Start to Progress on consecutive frames, and Progress drives the entrance
 * sequence.
 */
using System;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				private GameStatus _status;
		
				/// <summary>
				/// The setter ignores repeated values, so ruleMgr.updateStatus and the entry hook
				/// run once per change.
				/// </summary>
				public GameStatus status {
						get {
								return _status;
						}
						set {
								if (_status == value) {
										return;
								}
								_status = value;
								ruleMgr.updateStatus (_status);
								if (_status == GameStatus.Start) {
										startGame ();
								} else if (_status == GameStatus.Progress) {
										progressGame ();
								} else if (_status == GameStatus.Stop) {
										stopGame ();
								} else if (_status == GameStatus.Over) {
										overGame ();
								}
						}
				}
		
				private void startGame ()
				{
			
				}
		
				private void progressGame ()
				{
			
				}
		
				private void stopGame ()
				{
			
				}
		
				private void overGame ()
				{
			
				}
		
				private void battleBegin ()
				{
						status = GameStatus.Start;
				}
		
				private void GameUpdate (object param = null)
				{
						// Uses Unity's frame delta. update runs fully before lateUpdate, so dirty
						// flags set during update are drawn in the same frame.
						float dt = Time.deltaTime;
						update (dt);
						lateUpdate (dt);
				}
		
				private void update (float dt)
				{
						mainData.update (dt);
						unitMgr.update (dt);
						ruleMgr.update (dt);
						if (_status == GameStatus.Prepare) {
								battleBegin ();
						} else if (_status == GameStatus.Start) {
								startUpdate (dt);
						} else if (_status == GameStatus.Progress) {
								progressUpdate (dt);
						} else if (_status == GameStatus.Stop) {
								stopUpdate (dt);
						} else if (_status == GameStatus.Over) {
								overUpdate (dt);
						}
				}
		
				/// <summary>
				/// The model's late update runs first, then the flagged UI, then the counter steps.
				/// </summary>
				private void lateUpdate (float dt)
				{
						mainData.lateUpdate (dt);
						lateUpdateUI (dt);   
						lateUpdateAnimation (dt);
				}
		
				private void startUpdate (float dt)
				{
						status = GameStatus.Progress;
				}
		
				private void progressUpdate (float dt)
				{
						updateEntrance (dt);
				}
		
				private void stopUpdate (float dt)
				{
			
				}
		
				private void overUpdate (float dt)
				{
			
				}
		}
}
