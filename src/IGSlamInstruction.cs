/*
 * Decodes one animation instruction from the stream that IGSlam reads. The first byte packs an
 * opcode into its low four bits and, in bit 128, a flag for a 16-bit layer number. Every opcode
 * except EOF and sound then reads a layer. Image and sound opcodes read an index. The two
 * attribute opcodes build an affine matrix plus alpha, and OP_ATTRIBUTES2 patches selected entries
 * of an earlier instruction's values before it is stored as OP_ATTRIBUTES.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class IGSlamInstruction
{
    public const int FLAG_EXTENDED_LAYER = 128;
    public const int OP_MASK = 15;
    public const int OP_EOF = 0;
    public const int OP_IMAGE = 1;
    public const int OP_ATTRIBUTES = 2;
    public const int OP_CLEAR = 3;
    public const int OP_SOUND = 4;
    public const int OP_ATTRIBUTES2 = 5;
    public const int BIT_TRANSLATE = 1;
    public const int BIT_SCALE = 2;
    public const int BIT_SHEAR = 4;
    public const int BIT_INT_TRANSLATE = 8;
    public const int BIT_ALPHA = 128;
    /// <summary>
    /// 135 is 1 | 2 | 4 | 128, which is the translate, scale, shear and alpha bits together.
    /// </summary>
    public const int BIT_NO_COPY_PIXELS = 135;
    
    public int op;
    public int layer;
    public bool copy_pixels;
    public AffineTransform matrix;
    public int image_idx;
    public float alpha = 1f;
    
    public IGSlamInstruction(BinaryReader fp, int instruction, IGSlamInstruction[] ins)
    {
        // Example: byte 0x81 has FLAG_EXTENDED_LAYER set and masks to op 1 (OP_IMAGE), so the
        // layer is then read as 16 bits.
        op = fp.ReadByte();
        bool extended_layer = (op & FLAG_EXTENDED_LAYER) != 0;
        op &= OP_MASK;
        if(op == OP_EOF)
        {
            // EOF carries no payload, so the fields keep their defaults: layer 0 and alpha 1.
            return;
        }
        if(op != OP_SOUND)
        {
            if(extended_layer)
            {
                layer = BinaryReaderAux.ReadUInt16BE(fp);
            }
            else
            {
                layer = fp.ReadByte();
            }
        }
        switch(op)
        {
            case OP_IMAGE:
            {
                image_idx = BinaryReaderAux.ReadUInt16BE(fp);
                break;
            }
            
            case OP_SOUND:
            {
                // For sounds, the index is stored in image_idx and the following float in alpha.
                // Sound instructions read no layer.
                image_idx = BinaryReaderAux.ReadUInt16BE(fp);
                alpha = BinaryReaderAux.ReadSingleBE(fp);
                break;
            }
            
            case OP_ATTRIBUTES2:
            {
                AffineTransform m = AffineTransform.Identity();
                // The stored value counts back from the previous instruction. At index 10, an
                // offset of 0 refers to instruction 9 and an offset of 3 to instruction 6. A
                // negative result starts from identity with alpha 1.
                int prev = instruction - BinaryReaderAux.ReadUInt16BE(fp) - 1;
                int bits = fp.ReadByte();
                if(prev >= 0)
                {
                    IGSlamInstruction source = ins[prev];
                    m.m00 = source.matrix.m00;
                    m.m10 = source.matrix.m10;
                    m.m01 = source.matrix.m01;
                    m.m11 = source.matrix.m11;
                    m.m02 = source.matrix.m02;
                    m.m12 = source.matrix.m12;
                    alpha = source.alpha;
                }
                // Bits 1 to 32 each replace one matrix entry and bit 64 replaces alpha, in this
                // fixed order, so the stream holds only the floats whose bits are set.
                if((bits & 1) != 0)
                {
                    m.m00 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & 2) != 0)
                {
                    m.m10 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & 4) != 0)
                {
                    m.m01 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & 8) != 0)
                {
                    m.m11 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & 16) != 0)
                {
                    m.m02 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & 32) != 0)
                {
                    m.m12 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & 64) != 0)
                {
                    alpha = BinaryReaderAux.ReadSingleBE(fp);
                }
                matrix = m;
                // The op is rewritten to OP_ATTRIBUTES so later code handles both forms alike.
                // copy_pixels stays false on this path.
                op = OP_ATTRIBUTES;
                break;
            }
            
            case OP_ATTRIBUTES:
            {
                int bits = fp.ReadByte();
                AffineTransform m = AffineTransform.Identity();
                // Read order follows the matrix fields. With both scale and shear set, the stream
                // holds m00, m10, m01, m11, not the two scale values first.
                if((bits & BIT_SCALE) != 0)
                {
                    m.m00 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & BIT_SHEAR) != 0)
                {
                    m.m10 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & BIT_SHEAR) != 0)
                {
                    m.m01 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & BIT_SCALE) != 0)
                {
                    m.m11 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & BIT_TRANSLATE) != 0)
                {
                    m.m02 = BinaryReaderAux.ReadSingleBE(fp);
                    m.m12 = BinaryReaderAux.ReadSingleBE(fp);
                }
                if((bits & BIT_INT_TRANSLATE) != 0)
                {
                    // Shifting left and then right by 16 sign-extends the 16-bit value, so 0xFFFE
                    // becomes -2. If BIT_TRANSLATE is also set, these integer values replace the
                    // floats read just before.
                    m.m02 = BinaryReaderAux.ReadUInt16BE(fp) << 16 >> 16;
                    m.m12 = BinaryReaderAux.ReadUInt16BE(fp) << 16 >> 16;
                }
                if((bits & BIT_ALPHA) != 0)
                {
                    alpha = BinaryReaderAux.ReadSingleBE(fp);
                }
                matrix = m;
                // copy_pixels is set only when none of the translate, scale, shear or alpha bits
                // is present. An instruction with only BIT_INT_TRANSLATE still sets it.
                if((bits & BIT_NO_COPY_PIXELS) == 0)
                {
                    copy_pixels = true;
                }
                break;
            }
            
            case OP_CLEAR:
            {
                break;
            }
        }
    }
}
