// Stand-in for the Fungus flowchart package: a Flowchart's blocks are the Block components on its
// object, and executing a block runs its commands in order, each continuing to the next. Nothing
// is said aloud: the say dialog stays inactive unless a test turns it on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fungus
{
    public sealed class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText) { }
    }

    public class Flowchart : MonoBehaviour
    {
        public List<string> GetBlockNames()
        {
            return GetComponents<Block>().Select(b => b.blockName).ToList();
        }

        public bool ExecuteBlock(string blockName)
        {
            Block block = GetComponents<Block>().FirstOrDefault(b => b.blockName == blockName);
            if (block == null)
                return false;
            block.Execute();
            return true;
        }
    }

    public class Block : MonoBehaviour
    {
        public string blockName = "New Block";
        public List<Command> commandList = new List<Command>();
        public int executionCount;

        internal void Execute()
        {
            executionCount++;
            for (int i = 0; i < commandList.Count; i++)
            {
                commandList[i].parentBlock = this;
                commandList[i].commandIndex = i;
            }
            RunCommand(0);
        }

        internal void RunCommand(int index)
        {
            if (index >= 0 && index < commandList.Count)
                commandList[index].OnEnter();
        }
    }

    public class Command : MonoBehaviour
    {
        public Block parentBlock;
        public int commandIndex;
        public virtual void OnEnter() { Continue(); }
        public void Continue() { Continue(commandIndex + 1); }
        public void Continue(int nextCommandIndex) { parentBlock.RunCommand(nextCommandIndex); }
        public virtual string GetSummary() { return ""; }
        public virtual Color GetButtonColor() { return Color.white; }
    }

    public class Label : Command
    {
        public string key = "";
    }

    public class SayDialog : MonoBehaviour
    {
        static SayDialog _dialog;

        public static SayDialog GetSayDialog()
        {
            if (_dialog == null)
            {
                GameObject g = new GameObject("SayDialog");
                g.SetActive(false);
                _dialog = g.AddComponent<SayDialog>();
            }
            return _dialog;
        }
    }

    /// <summary>The same tweens under the name Fungus gives them.</summary>
    public class iTween : global::iTween { }
}
