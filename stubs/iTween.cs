// Stand-in for iTween (not iTween itself): only Hash, which the scripts use to describe patterns.
using System.Collections;

public class iTween
{
    /// <summary>A Hashtable of the key/value pairs, given one after the other.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }
}
