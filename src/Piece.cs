/*
 * One slice of the pie indicator, identified by a guid that cannot be changed and looked up by
 * name. percentageOfPie and radians are stored separately: addPiece sets radians to
 * percentageOfPie × 2π once, and a later change to either one does not update the other.
 */
using UnityEngine;
using System;

public class Piece {
    
    private string name_;
    private Color color_;
    private float percentageOfPie_;
    private float radians_;
    private Guid guid_;
    
    public Piece(Guid guid,string name, Color color, float percentageOfPie, float radians) {
        name_ = name;
        color_ = color;
        radians_ = radians;
        guid_ = guid;
        percentageOfPie_ = percentageOfPie;
    }
    
    public Guid guid {
    	get {return guid_;}
    }
    
    public string name {
        get {return name_;}
        set {name_ = value;}
    }
    
    public Color color {
        get {return color_;}
        set {color_ = value;}
    }
    
    public float percentageOfPie {
        get {return percentageOfPie_;}
        set {percentageOfPie_ = value;}
    }
    
    public float radians {
        get {return radians_;}
        set {radians_ = value;}
    }
}
