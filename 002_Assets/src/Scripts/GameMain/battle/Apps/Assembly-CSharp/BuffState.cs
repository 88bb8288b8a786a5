//宠物身上的状态信息
using System.Collections.Generic;

/// <summary>
/// Holds the buffs on one pet and the BuffInformation they share; adding, per-round advancing and
/// removal all collect indices in indexesToDelete and empty them through DeleteBuff.
/// </summary>
public class BuffState
{
    public Pet pet;

    public List<MachineBuff> buffList = new List<MachineBuff>();

    public BuffInformation stateInfo = new BuffInformation();

    /// <summary>
    /// Indices are gathered in ascending order, and DeleteBuff removes them from the back so the
    /// earlier ones stay valid.
    /// </summary>
    private List<int> indexesToDelete = new List<int>();
    //disappered
    public List<int> roundDel_ID = new List<int>();

    public void AddBuff(MachineBuff buff, int[] attribute)
    {
        indexesToDelete.Clear();

        // Only the first attribute array is kept; later calls ignore their argument.
        if (stateInfo.arrayAttribute == null)
        {
            stateInfo.arrayAttribute = attribute;
        }
        //check this pet is immune or not
        if (stateInfo.buffEffect[4] > 0 && buff.buffStruct.StateType == 2)// 0plus 1 untouchable 2negative
        {
            return;
        }
        for (int i = 0; i < buffList.Count; i++)
        {
            MachineBuff buff2 = buffList[i];
            // Replaced buffs have their effects undone and are removed before the new buff is
            // added.
            if (this.canReplace(buff.buffStruct, buff2.buffStruct))
            {
                indexesToDelete.Add(i);
            }
        }
        DeleteBuff();
        buffList.Add(buff);
        buff.setBuffInformation(stateInfo);

        // チェック
        if (buff.canEffect(stateInfo.arrayAttribute))
        {
            // Every StateType 2 buff is removed, and the new buff is already in the list, so a
            // StateType 2 buff that passes canEffect removes itself as well.
            this.DeleteDebuff(buff);
        }
    }

    public List<BuffResult> RoundADD(int evenKind, int combo)
    {
        stateInfo.onetimeStateID.Clear();
        List<BuffResult> list = new List<BuffResult>();

        for (int i = 0; i < this.buffList.Count; i++)
        {
            MachineBuff machineBuff = this.buffList[i];
            // A true return marks the buff for removal; removal waits until after the loop so i
            // keeps matching buffList.
            if (machineBuff.RoundADD(list, evenKind, combo, stateInfo.arrayAttribute))
            {
                this.indexesToDelete.Add(i);
            }
        }
        this.DeleteBuff();
        return list;
    }

    public void DeleteBuff()
    {
        for (int i = this.indexesToDelete.Count - 1; i > -1; i--)
        {
            int index = this.indexesToDelete[i];
            MachineBuff machineBuff = this.buffList[index];
            machineBuff.DeleteEffect();
            roundDel_ID.Add(machineBuff.buffStruct.iID);
            this.buffList.RemoveAt(index);
        }
        this.indexesToDelete.Clear();
    }

    private void DeleteDebuff(MachineBuff b)
    {
        for (int i = 0; i < this.buffList.Count; i++)
        {
            MachineBuff machineBuff = this.buffList[i];
            if (machineBuff.buffStruct.StateType == 2) // 0plus 1 untouchable 2negative
            {
                this.indexesToDelete.Add(i);
            }
        }
        this.DeleteBuff();
    }

    private bool canReplace(StructBuff newBuff, StructBuff oldBuff)
    {
        // Replaces on the same id, or on the same nonzero group when the new level is at least the
        // old: group 3 level 2 replaces group 3 level 2 or 1, but not level 5.
        return newBuff.iID == oldBuff.iID || (newBuff.iGroup != 0 && newBuff.iGroup == oldBuff.iGroup && newBuff.iLevel >= oldBuff.iLevel) || (newBuff.iGroup == 0 && newBuff.iID == oldBuff.iID);
    }

}
