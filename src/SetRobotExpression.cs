/*
 * A Fungus command that sets the robot's face expression through RM.faceManager, holding it if
 * asked, and continues at once.
 */
using UnityEngine;
using Fungus;

[CommandInfo("Narrative",
                 "Set Robot Expression",
                 "")]
public class SetRobotExpression : Command
{
    public RobotFaceManager.Expression expression;
    public bool holdExpression;
    public override void OnEnter()
    {
        RM.faceManager.SetExpression(expression, holdExpression);
        Continue();
    }
    public override string GetSummary()
    {
        return "Expression: " + expression.ToString();
    }
}
