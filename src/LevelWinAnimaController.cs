/*
 * Holds no state and no behaviour; its constructor is empty.
 */
using UnityEngine;

public class LevelWinAnimaController {

    public LevelWinAnimaController() { 
    
    }
}
