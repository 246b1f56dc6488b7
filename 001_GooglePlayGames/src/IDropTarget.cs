/*
 * Implementers receive the GameObject dropped onto them through Drop.
 */
using UnityEngine;

public interface IDropTarget {

    void Drop (GameObject gameObject);

}
