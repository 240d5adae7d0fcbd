/*
 * Infinite-scroll hooks: one runs after items are set up, and one runs per item update.
 */
using UnityEngine;

public interface IInfiniteScrollSetup{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);
}
