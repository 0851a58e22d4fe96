/*
 * One winning combination parsed from JSON; its playing time is the longest activeTime among the
 * winning symbol and every symbol at its winning positions in the spin result.
 */
using UnityEngine;

public class WinCombination {


    public int line_id = -1;

    public float win_sum;

    public int win_symbol;

    public int multiplier;

    public Color color = Color.white;

    public int[][] win_symbols;

    public EAnimationType animationFrame;
    public float playingTime = 2;


    int[][] winResultInt;

    public WinCombination(JSON json, int[][] winResultInt) {

        // A missing line key gives -1, the same as the field default.
        line_id = (!json.fields.ContainsKey("line")) ? -1 : json.ToInt("line");
        win_sum = json.ToFloat("win");
        win_symbol = json.ToInt("symbol");
        win_symbols = json.ToArray<int[]>("pos");
        multiplier = json.ToInt("multiplier");
        if (SlotGame.current.symbols.ContainsKey(win_symbol))
            animationFrame = SlotGame.current.symbols[win_symbol].activeFrameType;

        this.winResultInt = winResultInt;
        playingTime = GetCombinationTime();
    }

    private float GetCombinationTime() {
        // Symbol 0, or an id not among the game's symbols, falls back to 2 seconds.
        if(win_symbol == 0) {
            return 2f;
        }
        if(!SlotGame.current.symbols.ContainsKey(win_symbol)) {
            return 2f;
        }
        float max = SlotGame.current.symbols[win_symbol].activeTime;
        for(int i = 0; i < win_symbols.Length; i++) {
            for(int j = 0; j < win_symbols[i].Length; j++) {
                // pos holds row indexes per reel, looked up in the result grid: if the winning
                // symbol takes 2 seconds and a wild at reel 1, row 0 takes 3, the combination
                // plays for 3.
                float temp = SlotGame.current.symbols[winResultInt[i][win_symbols[i][j]]].activeTime;
                if(temp > max) {
                    max = temp;
                }
            }
        }
        return max;
    }
}
