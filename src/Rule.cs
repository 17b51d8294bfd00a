/*
 * Base for education-scene rules: a rule holds its config and a mainNode link set by the manager,
 * and its helper properties reach shared managers and data through that node. updateStatus maps a
 * status change to one of four one-shot hooks, and update maps the node's current status to one of
 * four per-frame hooks while the rule is not paused. stop unregisters the rule from both
 * notification centers and detaches it.
 */
using System;
using System.Collections.Generic;
using GameLib.NotificationCenter;
using EducationUI;


public class Rule
{
	protected Dictionary<string, object> _config;

	public string name;
	public bool paused;
	public EducationNode mainNode;

	public Rule (Dictionary<string, object> parameters)
	{
		_config = parameters;
	}

	public NotificationCenter noticeCenter {
		get { return mainNode.noticeCenter; }
	}

	public RuleManager ruleMgr {
		get { return mainNode.ruleMgr; }
	}

	public EducationData mainData {
		get { return mainNode.mainData; }
	}

    public UnitManager unitMgr
    {
        get { return mainNode.unitMgr; }
    }

	public virtual void updateStatus (GameStatus status)
	{
		if (status == GameStatus.Start) {
			startGame ();
		} else if (status == GameStatus.Progress) {
			progressGame ();
		} else if (status == GameStatus.Stop) {
			stopGame ();
		} else if (status == GameStatus.Over) {
			overGame ();
		}
	}

	public virtual void update (float dt)
	{
		if (paused) {
			return;
		}
		GameStatus status = mainNode.status;
		if (status == GameStatus.Start) {
			startUpdate (dt);
		} else if (status == GameStatus.Progress) {
			progressUpdate (dt);
		} else if (status == GameStatus.Stop) {
			stopUpdate (dt);
		} else if (status == GameStatus.Over) {
			overUpdate (dt);
		}
	}

	public virtual void stop ()
	{
		noticeCenter.RemoveRegister (this);
        NotificationCenter.Default.RemoveRegister(this);

        // After this the forwarding properties can no longer reach the node, and paused makes
        // update return at once.
        mainNode = null;
		paused = true;
	}

	public virtual void start ()
	{
	}

	public virtual void startGame ()
	{
	}

	public virtual void progressGame ()
	{
	}

	public virtual void stopGame ()
	{
	}

	public virtual void overGame ()
	{
	}

	public virtual void startUpdate (float dt)
	{
	}

	public virtual void progressUpdate (float dt)
	{
	}

	public virtual void stopUpdate (float dt)
	{
	}

	public virtual void overUpdate (float dt)
	{
	}

    public virtual void startSubscription(ResourceMultipleData multipleData)
    {
    }

    public virtual void stopSubscription(ResourceMultipleData multipleData)
    {
    }

}
