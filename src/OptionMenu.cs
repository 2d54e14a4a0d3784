/*
 * Rebinds the jump and roll keys from two dropdowns. Saut and Rouler are static, so Movement reads
 * the current binding on every physics step without holding a reference to this component, and a
 * change takes effect at once. Jump and Roulade1 use the same index-to-key table and differ only
 * in their fallback key.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenu : MonoBehaviour
{
    public Dropdown Sauter;
    public Dropdown Roulade;
    /// <summary>
    /// The defaults are the up and down arrows, and they stay in place until a handler runs. Static
    /// values also persist across scene loads.
    /// </summary>
    public static KeyCode Saut = KeyCode.UpArrow;
    /// <summary>
    /// Nothing stops both dropdowns from choosing the same key; if they do, Movement favours the
    /// jump while the player is grounded.
    /// </summary>
    public static KeyCode Rouler = KeyCode.DownArrow;

    /// <summary>
    /// Reads Sauter.value at the moment of the call; the dropdown's options must be listed in case
    /// order for the shown label to match the bound key.
    /// </summary>
    public void Jump(){
        switch(Sauter.value){
            // Indexes 0 to 25 map to the letters A to Z in order; for example, 7 gives H and 25
            // gives Z.
            case 0:
                Saut = KeyCode.A;
            break;
            case 1:
                Saut = KeyCode.B;
            break;
            case 2:
                Saut = KeyCode.C;
            break;
            case 3:
                Saut = KeyCode.D;
            break;
            case 4:
                Saut = KeyCode.E;
            break;
            case 5:
                Saut = KeyCode.F;
            break;
            case 6:
                Saut = KeyCode.G;
            break;
            case 7:
                Saut = KeyCode.H;
            break;
            case 8:
                Saut = KeyCode.I;
            break;
            case 9:
                Saut = KeyCode.J;
            break;
            case 10:
                Saut = KeyCode.K;
            break;
            case 11:
                Saut = KeyCode.L;
            break;
            case 12:
                Saut = KeyCode.M;
            break;
            case 13:
                Saut = KeyCode.N;
            break;
            case 14:
                Saut = KeyCode.O;
            break;
            case 15:
                Saut = KeyCode.P;
            break;
            case 16:
                Saut = KeyCode.Q;
            break;
            case 17:
                Saut = KeyCode.R;
            break;
            case 18:
                Saut = KeyCode.S;
            break;
            case 19:
                Saut = KeyCode.T;
            break;
            case 20:
                Saut = KeyCode.U;
            break;
            case 21:
                Saut = KeyCode.V;
            break;
            case 22:
                Saut = KeyCode.W;
            break;
            case 23:
                Saut = KeyCode.X;
            break;
            case 24:
                Saut = KeyCode.Y;
            break;
            case 25:
                Saut = KeyCode.Z;
            break;
            // Index 26 is Space, and 27 to 30 are the Up, Down, Left and Right arrows.
            case 26:
                Saut = KeyCode.Space;
            break;
            case 27:
                Saut = KeyCode.UpArrow;
            break;
            case 28:
                Saut = KeyCode.DownArrow;
            break;
            case 29:
                Saut = KeyCode.LeftArrow;
            break;
            case 30:
                Saut = KeyCode.RightArrow;
            break;
            // Any other index, such as -1 or 31, falls back to the up arrow, the jump default.
            default:
                Saut = KeyCode.UpArrow;
            break;
        }
    }

    /// <summary>
    /// Uses the same table as Jump, read from Roulade.value and written to Rouler.
    /// </summary>
    public void Roulade1(){
        switch(Roulade.value){
            case 0:
                Rouler = KeyCode.A;
            break;
            case 1:
                Rouler = KeyCode.B;
            break;
            case 2:
                Rouler = KeyCode.C;
            break;
            case 3:
                Rouler = KeyCode.D;
            break;
            case 4:
                Rouler = KeyCode.E;
            break;
            case 5:
                Rouler = KeyCode.F;
            break;
            case 6:
                Rouler = KeyCode.G;
            break;
            case 7:
                Rouler = KeyCode.H;
            break;
            case 8:
                Rouler = KeyCode.I;
            break;
            case 9:
                Rouler = KeyCode.J;
            break;
            case 10:
                Rouler = KeyCode.K;
            break;
            case 11:
                Rouler = KeyCode.L;
            break;
            case 12:
                Rouler = KeyCode.M;
            break;
            case 13:
                Rouler = KeyCode.N;
            break;
            case 14:
                Rouler = KeyCode.O;
            break;
            case 15:
                Rouler = KeyCode.P;
            break;
            case 16:
                Rouler = KeyCode.Q;
            break;
            case 17:
                Rouler = KeyCode.R;
            break;
            case 18:
                Rouler = KeyCode.S;
            break;
            case 19:
                Rouler = KeyCode.T;
            break;
            case 20:
                Rouler = KeyCode.U;
            break;
            case 21:
                Rouler = KeyCode.V;
            break;
            case 22:
                Rouler = KeyCode.W;
            break;
            case 23:
                Rouler = KeyCode.X;
            break;
            case 24:
                Rouler = KeyCode.Y;
            break;
            case 25:
                Rouler = KeyCode.Z;
            break;
            case 26:
                Rouler = KeyCode.Space;
            break;
            case 27:
                Rouler = KeyCode.UpArrow;
            break;
            case 28:
                Rouler = KeyCode.DownArrow;
            break;
            case 29:
                Rouler = KeyCode.LeftArrow;
            break;
            case 30:
                Rouler = KeyCode.RightArrow;
            break;
            // The fallback is the down arrow, the roll default, so an out-of-range index restores
            // that binding.
            default:
                Rouler = KeyCode.DownArrow;
            break;
        }
    }
}
