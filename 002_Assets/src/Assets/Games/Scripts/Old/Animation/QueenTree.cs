/*
 * Solves the eight queens puzzle by breadth-first search over board states and logs one solution
 * each time clock runs. Each node holds an 8 by 8 string board and the number of rows filled.
 * createChildren copies the board for every open cell in the next row, places a queen there and
 * marks the attacked cells "X". queenAlgo expands nodes from the front of a buffer, level by
 * level, and keeps those that reach height 8. run does the search once, then passes clock to
 * AppTimer.Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class QueenTree : Algo
{
	const int COLUMN = 8;
	const int ROW = 8;
	
	const string QUEEN = "Q";
	const string VALID = "";
	const string INVALID = "X";
	
	public struct TreeNode
	{
		public string[,] chessboard;
		
		public int height;
	}
	
	int index = 0;	
	List<TreeNode> solutions = new List<TreeNode>();
	
	protected override void run ()
	{
		base.run();
		queenAlgo();
		AppTimer.Update(clock);
	}
	
	
	/// <summary>
	/// TreeNode is a struct, but chessboard is an array reference, so these marks land on the
	/// caller's board.
	/// </summary>
	void updateChessboard(TreeNode node,int column)
    {
        //分别将接下来的列和斜方向置为X
        //先排列横排
        for(int j=0;j<8;j++)
        {
            if(j!=column)
            {
                node.chessboard[node.height,j]=INVALID;
            }
        }
        //然后纵向放置
        for(int m=0;m<8;m++)
        {
            //放置列
            if(m!=node.height)
            {
                node.chessboard[m,column]=INVALID;
            }
        }
        //接下来放置斜方向
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                if(node.chessboard[i,j]!=QUEEN)
                {
                    if(i+j==node.height+column)
                    {
                        node.chessboard[i,j]=INVALID;
                    }
                    else if(i-j ==node.height-column)
                    {
                        node.chessboard[i,j]=INVALID;
                    }
                }
                
            }
        }
    }
	
	void createChildren(List<TreeNode> nodeList,TreeNode node)
    {
        // A full board has no next row to fill.
        if(node.height>=8)
            return;
        TreeNode item ;
        for (int i = 0; i < 8; i++)
        {
            //如果可用，直接放置皇后，迭代
            if (node.chessboard[node.height, i] == VALID)
            {
                item = new TreeNode();
				// 复制
				item.chessboard = new string[COLUMN,ROW];
				for(int j=0;j<COLUMN;j++){
					for(int k=0;k<ROW;k++){
						item.chessboard[j,k] = node.chessboard[j,k];
					}
				}
                item.height = node.height;
                //放置皇后
                item.chessboard[item.height, i] = QUEEN;
                //标记哪些位置不可用
                updateChessboard(item, i);
                // Height rises only after marking, because updateChessboard uses the row where the
                // queen was just placed.
                item.height++;
                nodeList.Add(item);
            }
        }
    }


	void queenAlgo()
    {
        List<TreeNode> NodeBuffer = new List<TreeNode>();
        NodeBuffer.Clear();
        //设置初始化棋盘
        TreeNode root;
        root = new TreeNode();
		root.chessboard = new string[COLUMN,ROW];
        for (int i = 0; i < COLUMN; i++)
        {
            for (int j = 0; j < ROW; j++)
            {
				root.chessboard[i,j]="";
            }
        }
        //初始化节点的高度为0
        root.height = 0;
        //放入数组
        NodeBuffer.Add(root);
        // Children are appended at the end while the head is removed, so the buffer acts as a FIFO
        // queue. A node with no open cell in its next row adds no children and ends its branch.
        while (NodeBuffer.Count != 0)
        {
			TreeNode item = NodeBuffer[0];
            createChildren(NodeBuffer, item);
            //取出当前节点后，自然要从open表中可以删除
            NodeBuffer.RemoveAt(0);
            //如果达到了高度，代表遍历了一个路径的节点
            if (item.height == ROW)
            {
				solutions.Add(item);
            }
        }
    }
	
	public void printSolution()
    {
		if(null==solutions||solutions.Count==0)
			return;
		
		// Once every solution has been printed, further calls do nothing.
		if(index>=solutions.Count)
			return;
        Debug.Log("--------------------------------------------"+index);
		
		TreeNode node = solutions[index];
        for (int i = 0; i < COLUMN; i++)
        {
			string row = string.Empty;
            for (int j = 0; j < ROW; j++)
            {
				// In a solution every non-queen cell is "X", so each row prints like "XXQXXXXX".
				row+=node.chessboard[i,j];
            }
			
			Debug.Log(row);
			
        }
		index++;
    }
	
	public void clock()
	{
		printSolution();
	}
	
}
