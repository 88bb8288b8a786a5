/*
 * Records battle commands as string arrays and replays them. noteCommand appends a command only
 * when not in a replay mode and while isNoting is set. text converts commands to and from the
 * "side,act,a,b;…" form. update hands out at most one move per wait, and only while the skill
 * phase is waiting for an action with an empty skill queue and an unfinished move.
 */
using System.Collections.Generic;

// 录像：战斗时记下双方的每个操作(noteCommand：哪一方、move或skill、从哪格、到哪格或技能ID)；
// 回放(VIDEO、PVEVIDEO)时在这一方等移动的时候，按顺序把操作交给战斗(moveCallback、skillCallback)
// 文本形式(text)：一个操作"方,操作,参数1,参数2"，操作之间用";"隔开，上传和下载录像都用它
public class Video
{
	public moveDelegate moveCallback;

	public skillDelegate skillCallback;

	private static Video m_instance;

	private List<string[]> commands = new List<string[]>();

	private int playIndex;

	// 这次等移动时已经给了移动的操作
	private bool moveGiven;

	// 记不记下操作：buff触发的技能回放时会自己再触发一次，放它们时不记
	public bool isNoting = true;

	public static Video instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new Video();
			return m_instance;
		}
	}

	private bool isPlaying
	{
		get
		{
			return GameController.instance.FightMode == EFightMode.VIDEO || GameController.instance.FightMode == EFightMode.PVEVIDEO;
		}
	}

	public string text
	{
		get
		{
			List<string> list = new List<string>();
			foreach (string[] command in commands)
			{
				list.Add(string.Join(",", command));
			}
			return string.Join(";", list.ToArray());
		}
		set
		{
			commands.Clear();
			foreach (string command in value.Split(';'))
			{
				// Empty pieces, such as those from an empty text or a trailing ';', are skipped.
				if (command != string.Empty)
					commands.Add(command.Split(','));
			}
		}
	}

	// 开始记一场新的战斗
	public void startRecord()
	{
		commands.Clear();
	}

	// 从头回放
	public void startPlay()
	{
		playIndex = 0;
		moveGiven = false;
	}

	public void noteCommand(int side, string act, int from, int to)
	{
		if (isPlaying || !isNoting)
			return;
		commands.Add(new string[] { side.ToString(), act, from.ToString(), to.ToString() });
	}

	public void update()
	{
		if (playIndex >= commands.Count)
			return;
		if (ApplicationBase.GetPetManager().PROCEDURE != ProcedureDefines.PROCEDURE_skillPhase
			|| !ProcedureDefines.PROCEDURE_skillPhase.isWaitingAction)
		{
			// Leaving the waiting state clears moveGiven, which allows one move in the next wait.
			moveGiven = false;
			return;
		}
		// 这一方这次只走一步：走的动画还没完(isMoveFinish还是false)时不给下一个操作
		if (moveGiven || !ApplicationBase.GetPetManager().isSkillEmpty() || ApplicationBase.GetPetManager().isMoveFinish())
			return;
		string[] command = commands[playIndex];
		// Side "1" is the pet side, so a "1" command during the enemy round waits until the pet
		// round.
		if ((command[0] == "1") != ProcedureDefines.isPetRound)
			return;
		playIndex++;
		if (command[1] == "move")
		{
			moveGiven = true;
			moveCallback(int.Parse(command[2]), int.Parse(command[3]));
		}
		else if (command[1] == "skill")
		{
			// Skill commands do not set moveGiven, so several skills can be handed out before that
			// side's move.
			skillCallback(int.Parse(command[2]), int.Parse(command[3]));
		}
	}
}
