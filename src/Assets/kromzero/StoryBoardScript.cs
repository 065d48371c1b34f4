/*
 * Holds two public storyboard flags; nothing here reads them.
 */
using UnityEngine;

public class StoryBoardScript : MonoBehaviour
{
    public bool transition1;
    public bool closeStoryBoardPanel;
}
