/*
 * A List with a cursor that wraps around both ends, used as a rotation of items. forward and
 * backward move the cursor with wrap-around, while Previous and Next read the neighbours without
 * moving it. The Remove and Insert variants shift the cursor so that the next forward or backward
 * call reaches the neighbour it would have reached before the change. Plain Add, Insert and
 * RemoveAt inherited from List leave the cursor untouched.
 */
using System.Collections.Generic;

public class CircularList<T> : List<T> {
    private int index = 0;

    public int Index {
        get { return index; }
        set {
            if (value < 0 || value >= Count)
                throw new System.IndexOutOfRangeException("index: " + value);
            index = value;
        }
    }

    public bool isEmpty() {
        return Count == 0;
    }

    public T Head {
        get { return this[0]; }
        set { this[0] = value; }
    }

    public T Tail {
        get { return this[Count - 1]; }
        set { this[Count - 1] = value; }
    }

    /// <summary>
    /// Reads the item before the cursor, wrapping to Tail at index 0; it throws on an empty list.
    /// </summary>
    public T Previous {
        get {
            if (index - 1 < 0)
                return Tail;
            return this[index - 1];
        }
        set {
            if (index - 1 < 0)
                Tail = value;
            else
                this[index - 1] = value;
        }
    } 

    public T Current {
        get { return this[Index]; }
        set { this[Index] = value; }
    }

    public T Next {
        get {
            if (index + 1  >= Count)
                return Head;
            return this[index + 1];
        }
        set {
            if (index + 1 >= Count)
                Head = value;
            else
                this[index + 1] = value;
        }
    }

    public T backward() {
        if (--index < 0)
            index = Count - 1;
        return Current;
    }

    public T forward() {
        if (++index >= Count)
            index = 0;
        return Current;
    }

    public T jumpToHead() {
        index = 0;
        return Current;
    }

    public T jumpToTail() {
        index = Count - 1;
        return Current;
    }

    public T jump(int jumpIndex) {
        Index = jumpIndex;
        return Current;
    }

    /// <summary>
    /// The cursor moves back one so that the next forward() lands on the item that followed the
    /// removed one. Example: [A, B, C] with index 1; removing 1 gives [A, C] with index 0, and
    /// forward() returns C. At index 0 the cursor wraps to the new last item.
    /// </summary>
    public void RemoveAtAsForwarding(int removeIndex) {
        RemoveAt(removeIndex);
        if (removeIndex <= index) {
            if (index == 0) {
                if (!isEmpty())
                    index = Count - 1;
            }
            else
                --index;
        }
    }

    /// <summary>
    /// Mirrors the forwarding case for backward(). Example: [A, B, C] with index 2 and removeIndex
    /// 2 becomes [A, B], the index wraps to 0, and backward() returns B.
    /// </summary>
    public void RemoveAtAsBackwarding(int removeIndex) {
        RemoveAt(removeIndex);
        if (removeIndex < index)
            --index;
        else if (removeIndex == index && index == Count)
            index = 0;
    }

    public void RemoveCurrentAsForwarding() {
        RemoveAt(index);
        if (index == 0) {
            if (!isEmpty())
                index = Count - 1;
        }
        else
            --index;
    }

    public void RemoveCurrentAsBackwarding() {
        RemoveAt(index);
        if (index == Count)
            index = 0;
    }

    public void InsertAsForwarding(int insertIndex, T item) {
        Insert(insertIndex, item);
        // Inserting at or before the cursor shifts it up so it still names the same item; in a
        // list that was empty the cursor stays at 0, on the new item.
        if (Count > 1 && insertIndex <= index)
            ++index;
    }

    public void InsertAsBackwarding(int insertIndex, T item) {
        InsertAsForwarding(insertIndex, item);
    }

    /// <summary>
    /// Hides List.Clear so that the cursor is also reset; a call made through a List&lt;T&gt;
    /// reference skips that reset.
    /// </summary>
    new public void Clear() {
        base.Clear();
        index = 0;
    }
}
