using UnityEngine;

public class MemoryPool<T> where T : class, new() {
    private int m_size;
    private int m_capacity;
    private T[] m_pool;
    private int m_max_size;
    
    public MemoryPool( int capacity ) {
        m_size      = 0;
        m_capacity  = capacity;
        // Every slot is filled up front, and objects are reused in place. Clear resets only the
        // index, so handed-out objects keep their old state and will be returned again by later
        // Alloc calls.
        m_pool      = new T[m_capacity];
        
        
        // Automatically popuate the Pool
        for( int i = 0; i < m_capacity; ++i ) {
            m_pool[i] = new T();
        }
    }
    
    
    /**
     * Returns the size of the MemoryPool
     */
    public int Count {
        get { return m_size; }
    }
    
    
    /**
     * Returns the capacity if the memory pool
     */
    public int Capacity {
        get { return m_capacity; }
    }
    
    
    /**
    * Returns an object. If none are available throws an error.
    */
    public T Alloc() {
        // Records the high-water mark. It is sampled before this allocation, so the value lags one
        // behind the true peak.
        if( m_size > m_max_size ) {
            m_max_size = m_size;
        }
        
        // The pool never grows. Exceeding the capacity throws. A capacity of 0 makes the message
        // itself fail, because m_pool[0] does not exist.
        if( m_size >= m_capacity ) {
            throw new System.Exception( "Attempted to allocate while MemoryPool was at capacity. (" + m_size + ">=" + m_capacity + ") for " + m_pool[0].GetType() );
        }
        
        T obj = m_pool[m_size];
        
        m_size++;
        
        return obj;
    }
    
    
    /**
     * Clears the memory pool of all instances
     */
    public void Clear() {
        m_size  = 0;
    }
    
    
    /*
     * Reports to the debugger
     */
    private void Report() {
        Debug.Log( "[" + m_pool[0].GetType() + "] " + m_size + "/" + m_capacity + "\tMax: " + m_max_size );
    }
}
