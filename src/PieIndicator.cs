/*
 * Draws a segmented circular dial into a Texture2D. Pieces are kept in an ordered list, and each
 * piece's percentageOfPie is where its slice ends as a fraction of a full turn. Border lines run
 * from the texture center to each boundary. Slices are filled either as triangles tested pixel by
 * pixel or as sweeps of thick lines. initialize alone sets the radius and center and also clears
 * the piece list, so it must run after the texture is set and before pieces are added or anything
 * is drawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PieIndicator {

    /// <summary>
    /// Full turn in radians; fractions are multiplied by it to get angles, e.g. 0.25 becomes about
    /// 1.5708.
    /// </summary>
    static float TWO_PI = 6.283185f;
    /// <summary>
    /// For each size, the first value pads the fill bounding box and the second is subtracted from
    /// the height before halving to get the radius; both halve with each halving of the texture.
    /// </summary>
    static TextureOffset TEXTURE_1024 = new TextureOffset(16, 40);
    static TextureOffset TEXTURE_512 = new TextureOffset(8, 20);
    static TextureOffset TEXTURE_256 = new TextureOffset(4, 10);
    static TextureOffset TEXTURE_128 = new TextureOffset(2, 5);
    /// <summary>
    /// Used for any texture that is not a square of 128, 256, 512 or 1024, which gives no padding
    /// and a radius of half the height.
    /// </summary>
    static TextureOffset TEXTURE_UNDEFINED = new TextureOffset(0, 0);
    
    protected struct TextureOffset {
        private int offset_;
        private int radiusOffset_;
        
        public TextureOffset(int offset, int raduisOffset) {
            offset_ = offset;
            radiusOffset_ = raduisOffset;
        }
        
        public int offset {
            get {return offset_;}
            set {offset_ = value;}
        }
        
        public int radiusOffset {
            get {return radiusOffset_;}
            set {radiusOffset_ = value;}
        }
    }
    
    private Texture2D texture_;
    private Color clearColor_;
    private Color borderColor_;
    private List<Piece> pieces_;
    private TextureOffset textureOffset_;
    
    private float radius_;
    private Vector2 centerPoint_;
    private bool borders_;
    private int borderThickness_;
    
    public PieIndicator(Texture2D texture, Color clearColor) {
        pieces_ = new List<Piece>();
        borderColor_ = Color.white;
        clearColor_ = clearColor;
        texture_ = texture;
        setTextureOffsets();
    }

    public bool borders {
    	get {return borders_;}
    	set {borders_ = value;}
    }
    
    public int borderThickness {
    	get {return borderThickness_;}
    	set {borderThickness_ = value;}
    }
    
    public Color borderColor {
        get {return borderColor_;}
        set {
            borderColor_ = value;
            setTextureOffsets();
        }
    }
    
    /// <summary>
    /// Replacing the texture recomputes the size offsets but not the radius or center, so call
    /// initialize afterwards.
    /// </summary>
    public Texture2D texure {
        get {return texture_;}
        set {
            texture_ = value;
            setTextureOffsets();
        }
    }
    
    public Color clearColor {
        get {return clearColor_;}
        set {clearColor_ = value;}
    }
    
    /// <summary>
    /// Chainable before initialize; the thickness is passed to every border line drawBorders draws.
    /// </summary>
    public PieIndicator withBorders(bool border, int thickness) {
    	borders_ = border;
    	borderThickness_ = thickness;
    	return this;
    }
    
    /// <summary>
    /// Example: a 512 square gives a radius of (512 − 20) / 2 = 246 and a center of (256, 256).
    /// </summary>
    public PieIndicator initialize() {
    	setTextureOffsets();
        pieces_.Clear();
        radius_ = (texture_.height - textureOffset_.radiusOffset) / 2f;
        centerPoint_.x = texture_.width / 2f;
        centerPoint_.y = texture_.height / 2f;
        return this;
    }
    
    /// <summary>
    /// Recolors every piece with that name, not just the first, and redraws nothing until a fill
    /// runs.
    /// </summary>
    public void setPieceColor(string name, Color newColor) {
        foreach (Piece piece in pieces_) {
            if (piece.name.Equals(name)) {
            	piece.color = newColor;
            }
        }
    }
    
    /// <summary>
    /// Returns the first piece whose name matches exactly, or null when none does.
    /// </summary>
    public Piece findPieceByName(string name) {
        Piece found = null;
        foreach (Piece piece in pieces_) {
            if (piece.name.Equals(name)) {
                found = piece;
                break;
            }
        }
        return found;
    }
    
    public Piece findPieceByGuid(Guid guid) {
        Piece found = null;
        foreach (Piece piece in pieces_) {
            if (piece.guid.Equals(guid)) {
                found = piece;
                break;
            }
        }
        return found;
    }

    public void clearPieces() {
        pieces_.Clear();
    }
    
    /// <summary>
    /// Insertion order matters, because fill and fillByLine start each slice where the previous one
    /// ended. Radians are fixed here as percentage × 2π, so 0.5 stores about 3.1416.
    /// </summary>
    public void addPiece(Guid guid, string name, Color color, float percentageOfPie) {
        pieces_.Add(new Piece(guid, name, color, percentageOfPie, percentageOfPie * TWO_PI));
    }
    
    /// <summary>
    /// Clears to clearColor first, which erases any earlier fill, so borders go down before
    /// filling. The makeLine(1f) line lies along +x from the center, at a full turn.
    /// </summary>
    public void drawBorders() {
		clearTexture();
        if (borders_) {
		  BresenhamLine.drawLineOnTexture(texture_, makeLine(1f), borderColor_, borderThickness_);
          foreach (Piece piece in pieces_) {
              BresenhamLine.drawLineOnTexture(texture_, makeLine(piece.percentageOfPie), borderColor_, borderThickness_);
          }
        }
        texture_.Apply();
    }
    
	public void fill() {
		float prevPiecePercentage = 0f;
	    foreach (Piece piece in pieces_) {
            // i runs from the negated previous boundary toward the negated piece boundary in steps
            // of 3.5e-3. Each pass fills the triangle from the previous boundary's angle to the
            // angle of −i.
            for (float i = (-prevPiecePercentage); i <= (-piece.percentageOfPie); i += 3.5e-3f) {
                fillArc(prevPiecePercentage*TWO_PI, (-i)*TWO_PI, piece.color);
            }
            // percentageOfPie marks where this slice ends, so it becomes the next slice's start.
            prevPiecePercentage = (piece.percentageOfPie);
	    }
        texture_.Apply();
	}
	
	public void fillByLine() {
        float prevPiecePercentage = 0f;
	    foreach (Piece piece in pieces_) {
            // Same walk as fill, but in steps of 1e-3, drawing a line of thickness 4 at each
            // fraction −i instead of filling triangles.
            for (float i = (-prevPiecePercentage); i <= (-piece.percentageOfPie); i += 1e-3f) {
                BresenhamLine.drawLineOnTexture(texture_, makeLine((-i)), piece.color, 4);
            }
            prevPiecePercentage = (piece.percentageOfPie);
	    }
        texture_.Apply();
	}

	public void fillArcByLine(Piece piece, float startRadians, float stopRadians) {
		// Raises stopRadians to the piece's stored radians when it is smaller, so the sweep
		// reaches at least that angle.
		if (stopRadians < piece.radians) {
			stopRadians = piece.radians;
		}
		
		fillArcByLine(startRadians, stopRadians, piece.color);
	}
	
	public void fillArcByLine(float startRadians, float stopRadians, Color color) {
		// (−i)/TWO_PI turns the radian counter back into the fraction makeLine expects, so each
		// line lies at angle −i; the i <= TWO_PI bound caps the counter at one full turn.
		for (float i = (-startRadians); i <= (-stopRadians) && i <= TWO_PI; i += 1e-3f) {
			BresenhamLine.drawLineOnTexture(texture_, makeLine((-i)/TWO_PI), color, 4);
		}
		texture_.Apply();
	}
    
    public void fillArc(float startRadians, float stopRadians, Color color) {
        float[] pX = new float[3];
        float[] pY = new float[3];
        
        // The triangle's first vertex is the center; the other two are the points on the circle at
        // startRadians and stopRadians.
        pX[0]= texture_.width/2;
        pY[0]= texture_.height/2;
        
        Vector2 start;
        start.x = Mathf.RoundToInt(pX[0] + radius_ * Mathf.Cos(startRadians));
        start.y = Mathf.RoundToInt(pY[0] + radius_ * Mathf.Sin(startRadians));
        
        int endX = Mathf.RoundToInt(centerPoint_.x + radius_ * Mathf.Cos(stopRadians));
        int endY = Mathf.RoundToInt(centerPoint_.y + radius_ * Mathf.Sin(stopRadians));
        
        // find the bounding box of the triangle i.e. a rectangle that surrounds the triangle
        int minX = endX < (int)centerPoint_.x ? 0 : (int)centerPoint_.x - textureOffset_.offset;
        // The box keeps the center column (padded by the size offset) and extends to the texture
        // edge on the side where the end point lies.
        int maxX = endX < (int)centerPoint_.x ? (int)centerPoint_.x + textureOffset_.offset : texture_.width; 
        int minY = endY < (int)centerPoint_.y ? 0 : (int)centerPoint_.y - textureOffset_.offset; 
        int maxY = endY < (int)centerPoint_.y ? (int)centerPoint_.y + textureOffset_.offset : texture_.height; 
        
        // however this would be a rectangle that mostly surrounds a rectangle and not a triangle
        // to save time when checking if a point is inside the triangle, 
        // the box will be adjusted to guarantee the center will be in the box and the triangle 
        // so that the rectangle only slightly contains the triange
        maxX = endX < maxX-minX ? maxX-minX : maxX;
        maxY = endY < maxY-minY ? maxY-minY : maxY;
        
        // Example on a 512 texture (center 256, offset 8): endX 300 gives minX 248 and maxX 512,
        // and the adjustment keeps 512 because 300 is not below 264. endX 100 gives minX 0 and
        // maxX 264, which stays 264.
        for (int x = minX; x < maxX; x++) {
            for (int y = minY; y < maxY; y++) {
                pX[1] = start.x;
                pX[2] = endX;
                
                pY[1] = start.y;
                pY[2] = endY;
                
                // Pixels with alpha exactly 1 are left alone, so opaque border lines and earlier
                // opaque fills survive later fills.
                if (Barycentric.pointInPolygon(3, pX, pY, x, y) && (texture_.GetPixel(x, y).a !=1 )) {
                    texture_.SetPixel(x, y, color);
                }   
            }
        }
        texture_.Apply();
    }

    /// <summary>
    /// Builds a segment from the integer center to the circle at percentage × 2π. The offsets are
    /// truncated toward zero, so 0.25 on a 512 texture ends at (256, 502).
    /// </summary>
    private Line makeLine(float percentage) {
        Line line = new Line();
        line.a.x = texture_.width/2;
        line.a.y = texture_.height/2;
        line.b.x = line.a.x + (int)( radius_ * Mathf.Cos(TWO_PI * percentage));
        line.b.y = line.a.y + (int)( radius_ * Mathf.Sin(TWO_PI * percentage));
        return line;
    }
            
    /// <summary>
    /// Overwrites every pixel of mip level 0 with clearColor and uploads the result.
    /// </summary>
    public void clearTexture() {
        Color[] colors = new Color[texture_.width * texture_.height];
        for (int ctr = 0; ctr < colors.Length; ctr++) {
            colors[ctr] = clearColor_;
        }
        texture_.SetPixels(colors, 0);
       	texture_.Apply();
    }
    
    /// <summary>
    /// Only exact square sizes match; a 512×256 texture falls through to TEXTURE_UNDEFINED.
    /// </summary>
    private void setTextureOffsets() {
        if (texture_.height == 1024 && texture_.width == 1024) {
            textureOffset_ = TEXTURE_1024;
        } else if (texture_.height == 512 && texture_.width == 512) {
            textureOffset_ = TEXTURE_512;
        } else if (texture_.height == 256 && texture_.width == 256) {
            textureOffset_ = TEXTURE_256;
        } else if (texture_.height == 128 && texture_.width == 128) {
            textureOffset_ = TEXTURE_128;
        } else {
            textureOffset_ = TEXTURE_UNDEFINED;
        }
    }
}
