/*
 * Parses an integer gravity factor, clamps it to 1–100, and applies it both to Unity's global
 * physics gravity and to the scene's FirstPersonDrifter. It returns a message with a descriptive
 * tag for the chosen range.
 */
using UnityEngine;

namespace Wenzil.Console.Commands
{
    public static class Gravity
    {
        public static readonly string name = "GRAVITY";
        public static readonly string description = "Sets the simulation's gravity. Default: 10";
        public static readonly string usage = "Gravity 10";

        public static string Execute(params string[] args)
        {
            if (args.Length == 0)
            {
                return "Must specify gravity factor after command. Default: [10]";
            }

            return SetGravity(args[0]);
        }

        private static string SetGravity(string amountString)
        {
            int amount;
            try
            {
                // int.Parse throws on anything that is not a whole number, such as "9.5" or "ten",
                // and the catch turns that into a usage reply.
                amount = int.Parse(amountString);
            }
            catch
            {
                return $"Invalid gravity amount [{amountString}]. Default: [10]";
            }

            // The command refuses when RM.gameManager tests false, before any value is changed.
            if (!RM.gameManager)
            {
                return "ERROR: Cannot set gravity in menu scene";
            }

            // Out-of-range input is clamped rather than rejected: 0 becomes 1 and 500 becomes 100,
            // and the tag and reply report the clamped value.
            amount = Mathf.Clamp(amount, 1, 100);

            string kickass = string.Empty;
            // After clamping, this branch only catches 1 and the next only catches 2; for example,
            // 7 falls to [LOW] and 30 to [SUPER-HIGH].
            if (amount < 2)
            {
                kickass = "[SUPER-LOW (PARTY STYLE)]";
            }
            else if (amount <= 2)
            {
                kickass = "[SUPER-LOW]";
            }
            else if (amount <= 5)
            {
                kickass = "[MOON SHOES]";
            }
            else if (amount < 10)
            {
                kickass = "[LOW]";
            }
            else if (amount == 10)
            {
                kickass = "[DEFAULT-LAROLD]";
            }
            else if (amount <= 20)
            {
                kickass = "[HIGH]";
            }
            else if (amount <= 50)
            {
                kickass = "[SUPER-HIGH]";
            }
            else if (amount < 100)
            {
                kickass = "[BRUTAL]";
            }
            else if (amount == 100)
            {
                kickass = "[HELL-WORLD]";
            }

            // Each unit is about 0.981 downward, so the default 10 gives roughly -9.81 on the y
            // axis, while the drifter receives the unscaled factor.
            Physics.gravity = new Vector3(0f, -0.98100007f * amount, 0f);
            Object.FindObjectOfType<FirstPersonDrifter>().gravity = amount;

            return $"Gravity set to {amount} " + kickass;
        }

    }
}
