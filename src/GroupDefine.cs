/*
 * Small value structs holding a weapon part's and a task's attributes.
 */
using UnityEngine;

//武器配件属性
public struct PartAttrubute
{
    public int ListId;
    public byte Level;
    public int WpnGid;
}
//任务属性
public struct TaskAttrubute
{
    public int EndNum;
    public byte State;
}
