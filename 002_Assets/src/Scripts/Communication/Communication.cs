/*
 * In PVP fights, reads opponent actions from the act_queue on pvpConnect and turns them into move,
 * skill or escape callbacks or countdown events, and sends local actions the other way. update
 * must run repeatedly; each call handles at most one queued action, and only while
 * GameController.isWaitingCommand is set, which it clears afterwards. GameController's
 * isDataSynchroning and isPetControl flags, shared with CommunicationCountdown, decide whether
 * actions are sent and how play resumes when the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void moveDelegate(int fromGrid, int toGrid);
public delegate void skillDelegate(int petGrid, int skillID);
public delegate void escapeDelegate();

public class Communication : ApplicationBase
{

	// callback
	public moveDelegate moveCallback;

	public skillDelegate skillCallback;

    public escapeDelegate escapeCallback;

	private static Communication m_instance;

	// singleton
	public static Communication instance
	{

		get
		{
			if (m_instance == null) 
			    m_instance = new Communication ();
			return m_instance;
		}

		set
		{
			m_instance = value;
		}
	}

	public void update()
	{
		updateData ();
	}

	private void updateData()
	{
        // Must come before any use of actQueue, whose getter returns null outside PVP.
        if (GameController.instance.FightMode != EFightMode.PVP)
            return;
        
        if (!GameController.instance.isWaitingCommand)
            return;

        // An empty queue ends catch-up mode: synchronization turns off, then the local side times
        // out at once if it has control, or else starts its countdown.
        if (actQueue.Count == 0)
        {
            if (GameController.instance.isDataSynchroning)
            {
                GameController.instance.disableDataSynchronization();

                if (GameController.instance.isPetControl)
                    CommunicationCountdown.instance.timeOutCallback();
                else
                    CommunicationCountdown.instance.enableCountdown();
            }

            return;
        }

        var pet_act = actQueue[0];

        string act = pet_act.act;
        int roleIndex = pet_act.role;
        int startPos = pet_act.startPos;
        int endPos = pet_act.endPos;

        // A wait entry is not removed, so every later call stops here while it heads the queue.
        if (act == "wait")
            return;

        Debug.Log("act queue : " + actQueue.Count);
        foreach (PlayerStruct.PvpStruct ps in actQueue)
        {
            Debug.Log("act : " + ps.role + " " + ps.act + " " + ps.startPos + "" + ps.endPos + " " + roleIndex);
        }

        // Three or more pending entries start catch-up mode, during which notify sends nothing and
        // DeathPE shows no effects, until the queue empties.
        if (actQueue.Count > 2)
            GameController.instance.enabelDataSynchronization();

        this.actQueue.RemoveAt(0);
      
        // 数据可以发送了
        GameController.instance.isWaitingCommand = false;

        // An opponent timeout stops the clock and reports it; a move stops the clock before
        // running; other actions leave the clock alone.
        if (act == "timeout")
        {
            CommunicationCountdown.instance.disableCoutdown();
            CommunicationCountdown.instance.opponentTimeOutCallback();
        }
        else if (act == "move")
        {
            CommunicationCountdown.instance.disableCoutdown();

            command(act, startPos, endPos);
        }
        else
        {
            command(act, startPos, endPos);
        }
	}

	public void notifyMove(int fromGrid, int toGrid)
	{
        if (GameController.instance.FightMode != EFightMode.PVP)
            return;

		notify ("move", fromGrid, toGrid);
	}

	public void notifySkill(int petGrid, int skillID = 0)
	{
        if (GameController.instance.FightMode != EFightMode.PVP)
            return;

        notify("skill", petGrid);
	}

	public void notityGameOver(bool win = false)
	{
        if (GameController.instance.FightMode != EFightMode.PVP)
            return;

        GameController.instance.pvpConnect.GameOver(win);
	}

    public void notifyEscape()
    {
        if (GameController.instance.FightMode != EFightMode.PVP)
            return;

        GameController.instance.pvpConnect.Escape();
    }

	/// <summary>
	/// Sends nothing during catch-up; otherwise sends the action with its grids, then starts the
	/// countdown after a skill or stops it after a move.
	/// </summary>
	private void notify(string act, int petGrid, int toGrid = 0)
	{
        if (GameController.instance.isDataSynchroning)
            return;

		Debug.Log(" ------------------- notify ------------------- " + act + " " + petGrid + " " + toGrid);

		// notify opponent
		PlayerStruct.PvpStruct data = new PlayerStruct.PvpStruct ();
		data.act = act;
		data.startPos = petGrid;
		data.endPos = toGrid;
		GameController.instance.pvpConnect.sendRoundData (data);

        if (act == "skill")
            CommunicationCountdown.instance.enableCountdown();
        else if (act == "move")
            CommunicationCountdown.instance.disableCoutdown();
	}

	/// <summary>
	/// Each callback must be assigned before its action arrives, because invoking an unassigned
	/// delegate throws; skills are always passed ID 0.
	/// </summary>
	private void command(string act, int petGrid, int toGrid)
	{
		Debug.Log("  ------------------- command -------------------  " + act + ":" + petGrid + ":" + toGrid);

        if (act == "wait")
        {

        }
		else if(act == "move")
		{
			this.moveCallback(petGrid, toGrid);
		}
		else if(act == "skill")
		{
			this.skillCallback(petGrid, 0);
		}
        else if (act == "escape")
        {
            this.escapeCallback();
        }
	}

    /// <summary>
    /// Reaches pvpConnect.act_queue only in PVP; elsewhere reads return null and writes are
    /// ignored.
    /// </summary>
    List<PlayerStruct.PvpStruct> actQueue
    {
        get
        {
            if (GameController.instance.FightMode != EFightMode.PVP)
                return null;
            
            return GameController.instance.pvpConnect.act_queue;
        }
        set
        {
            if (GameController.instance.FightMode != EFightMode.PVP)
                return;
            
            GameController.instance.pvpConnect.act_queue = value;
        }
    }
}
