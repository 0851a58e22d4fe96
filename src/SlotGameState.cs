/*
 * Plain mutable holder for the free-spin counters and winnings, coin balance, bet, line count and
 * mode of a slot round.
 */
using UnityEngine;

public class SlotGameState {


    public int new_free_spins = 0;
    public int current_free_spin = 0;
    public int free_spins = 0;
    public float m_free_spins_win = 0;

    public int coins = 0;
    public float bet = 0;
    public int lines = 0;
    public float coins_win = 0;
    public string mode = string.Empty;
}
