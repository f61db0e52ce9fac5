/*
 * Spreads enumerators over frames: each StaggeredUpdater keeps a circular doubly linked ring of
 * nodes, and PerformUpdates advances up to maxUpdatesPerFrame live nodes per call, starting where
 * the last call stopped. Nodes whose enumerator finished or was cleared are unlinked when the walk
 * reaches them. Start registers the updater with UpdateMgr, which calls PerformUpdates.
 * StaggeredUpdaterHelper ties one enumerator to enable and disable events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StaggeredUpdaterHelper 
{
    IEnumerator function;
    StaggeredUpdater updater;
    StaggeredUpdater.Node updateNode;

    public StaggeredUpdaterHelper(StaggeredUpdater updater, IEnumerator function)
    {
        this.updater = updater;
        this.function = function;
    }

    public static void OnEnable(StaggeredUpdaterHelper updaterHelper)
    {
        updaterHelper.Enable();
    }
    public static void OnDisable(StaggeredUpdaterHelper updaterHelper)
    {
        updaterHelper.Disable();
    }

    /// <summary>
    /// Gives the node the enumerator, unlinks the node, clears any ring node still holding that
    /// enumerator, then runs it through the updater's StartCoroutine.
    /// </summary>
    private void Enable()
    {
        if( updateNode == null )
        {
            updateNode = new StaggeredUpdater.Node();
        }

        updateNode.function = function;
        updater.StopUpdating( updateNode );
        updater.StopUpdating( function );
        updater.StartCoroutine( function );
    }

    private void Disable()
    {
        if( updateNode == null )
        {
            updateNode = new StaggeredUpdater.Node();
        }

        updateNode.function = null;
        updater.StopUpdating( updateNode );
        updater.StopUpdating( function );
    }
}

public class StaggeredUpdater : MonoBehaviour
{
    public string updaterName = "";
    public bool updateWhilePaused = false;
    public int maxUpdatesPerFrame = 10;

    public class Node
    {
        public IEnumerator function;
        public Node prev;
        public Node next;
    }

    public void StopUpdating(IEnumerator function)
    {
        Node node = mCurNode;
        if( mNumNodes > 0 )
        {
            // Stops at the first node holding this enumerator; that node is only cleared, leaving
            // unlinking to PerformUpdates. A walk back round to the start finds none to clear.
            while( node.function != function )
            {
                node = node.next;
                if( node == mCurNode )
                {
                    return;
                }
            }

            node.function = null;
        }
    }

    /// <summary>
    /// Adds a node for the enumerator to the ring, just behind the walk's current node; into an
    /// emptied ring it goes as the only node.
    /// </summary>
    public new Node StartCoroutine(IEnumerator function)
    {
        Node node = new Node();
        node.function = function;
        if( mNumNodes == 0 )
        {
            mCurNode = node;
            node.next = node;
            node.prev = node;
        }
        else
        {
            node.next = mCurNode;
            node.prev = mCurNode.prev;
            mCurNode.prev.next = node;
            mCurNode.prev = node;
        }

        ++mNumNodes;
        return node;
    }

    public void StopUpdating(Node node)
    {
        // A node that was never linked into a ring, or was unlinked already, has nothing to unlink.
        if( node.next == null )
        {
            return;
        }

        // mCurNode moves on first so the walk never resumes from an unlinked node; the removed
        // node's links are then cleared.
        if( mCurNode == node )
        {
            mCurNode = mCurNode.next;
        }

        node.next.prev = node.prev;
        node.prev.next = node.next;

        node.next = null;
        node.prev = null;

        --mNumNodes;
    }

    private void Start()
    {
        mCurNode = new Node();
        mCurNode.next = mCurNode;
        mCurNode.prev = mCurNode;
        mNumNodes = 1;

        UpdateMgr.Inst.RegisterStaggeredUpdater( this );
    }

    public void PerformUpdates()
    {
        // Empty nodes are unlinked without using the budget; e.g. a budget of 10 with 3 nodes
        // allows 3 MoveNext calls.
        int updates = Mathf.Min( maxUpdatesPerFrame, mNumNodes );
        while( updates > 0 && mNumNodes > 0 )
        {
            Node node = mCurNode;
            mCurNode = mCurNode.next;

            if( node.function != null )
            {
                if( !node.function.MoveNext() )
                {
                    node.function = null;
                }
                --updates;
            }
            else
            {
                StopUpdating( node );
            }
        }
    }

    private int mNumNodes = 0;
    private Node mCurNode = null;
}
