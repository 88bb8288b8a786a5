// Stand-in for the game's server: the newbie guide's steps as the server keeps them. The client posts its guide's points
// (NewbieController's FightStep, through MusicController.callNewbieToServer to clientuser/newbie: 3, 4, 5, 7, 8, 10, 11,
// 13...53) and reads back, in serversel's newbie, the part of the guide last finished (NewbieController.Start runs the
// next one: serversel's newbie + 1). So the server keeps the part that a point belongs to, counting only the parts the
// client can start again: at a restart the guide starts the part over that it was in.

namespace GameServer
{
	static class NewbieGuide
	{
		/// <summary>The guide's part once a captain is chosen (clientuser/choose): the third newbie stage (1003) is next.</summary>
		public const int CaptainChosen = 4;

		/// <summary>The guide's parts (NewbieController.step1..step14) by their posted points: up to the first number, the
		/// part done is the second. The parts the client can't start again on their own (the fights of stage 1001 in part
		/// 2: the client can enter them only from the story before them; the captain's choice, 4, which comes right after
		/// stage 1002) count as the part before them.</summary>
		static readonly int[,] Parts =
		{
			{ 8, 0 },    // the movie, sex and nickname, the pictures, the story, stage 1001 (3, 4; 5, 7, 8)
			{ 11, 2 },   // stage 1002 (10; 11: back to the captain's choice)
			{ 15, 4 },   // stage 1003 (13, 14, 15)
			{ 18, 6 },   // the main screen's award taken (16: only its panel's close is left), the lottery (18)
			{ 25, 7 },   // the lottery's end (21), the team in the library (22, 23, 25)
			{ 29, 8 },   // the map's first stage again (26, 28, 29)
			{ 31, 9 },   // the activity stage (31)
			{ 41, 10 },  // a pet's upgrade and evolution (34..41)
			{ 43, 11 },  // the captain's upgrade (42, 43: the part that the client starts again as its step 12)
			{ 47, 12 },  // the map's second stage again (44: the end of the upgrades; 45, 47)
			{ 52, 13 },  // the captain's evolution, the map (49, 50, 52)
		};

		/// <summary>The guide's part done when the client posts this point; 14 (the guide over) from 53.</summary>
		public static int StateAfter(int step)
		{
			for (int i = 0; i < Parts.GetLength(0); i++)
			{
				if (step <= Parts[i, 0])
				{
					return Parts[i, 1];
				}
			}
			return 14;
		}
	}
}
