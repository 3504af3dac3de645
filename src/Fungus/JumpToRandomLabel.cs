/*
 * A Fungus flowchart command that picks one label at random from its list and resumes the block
 * just after that label. OnEnter moves on to the next command when the list is empty or the chosen
 * label is not in this block. GetSummary lists the selected label keys in the editor, and
 * GetButtonColor tints the command's button.
 */
using UnityEngine;

namespace Fungus
{
    [CommandInfo("Flow",
                 "JumpToRandomLabel",
                 "Move execution to a random Label command")]
    [AddComponentMenu("")]
    public class JumpToRandomLabel : Command
    {
        [Tooltip("Label to jump to")]
        public Label[] targetLabels;
       

        public override void OnEnter()
        {
            if (targetLabels == null || targetLabels.Length <= 0)
            {
                Continue();
                return;
            }

            // The integer overload of Random.Range excludes its upper bound, so every entry can be
            // picked. A null entry can be picked too; it matches no label, and execution continues
            // with the next command.
            Label target = targetLabels[Random.Range(0, targetLabels.Length)];


            // Looks for the chosen label in this block and resumes just after it. If the label is
            // not here, it moves on to the next command.
            foreach (Command command in parentBlock.commandList)
            {
                Label label = command as Label;
                if (label != null)
                {
                    if(label == target)
                    {
                        Continue(label.commandIndex + 1);
                        return;
                    }
                }
            }
            Continue();
        }

        public override string GetSummary()
        {
            if (targetLabels == null || targetLabels.Length <= 0)
            {
                return "Error: No labels selected";
            }
            string labels = "Labels:";

            for(int i = 0; i < targetLabels.Length; i ++)
            {
                if(targetLabels[i] != null)
                    labels += " "+targetLabels[i].key;
            }

            return labels;
        }

        public override Color GetButtonColor()
        {
            return new Color32(253, 253, 150, 255);
        }
    }

}
