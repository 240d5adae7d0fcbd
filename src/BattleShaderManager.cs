/*
 * Holds inspector-assigned pairs of a normal shader and its monochrome counterpart and switches a
 * material between them. SetMonoShader picks the direction from the shader type. NORMAL restores
 * the given default shader or else the base shader paired with the material's current one.
 * MONOCHROME looks up the mono shader paired with the given default or current shader. Lookups go
 * through the manager held by SQ_BattleCtrl.Instance, and other shader types change nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleShaderManager : MonoBehaviour
{
    [SerializeField]
    List<ShaderList> m_ShaderList;
    [Serializable]
    class ShaderList
    {
        [SerializeField]
        public Shader m_BaseShader;
        [SerializeField]
        public Shader m_MonoShader;
    }

    // ステージのシェーダー
    public BattleDefine.SHADER_TYPE WorldShaderType { get; set; }

    [SerializeField]
    Shader m_FrontFadeShaderOld;
    public Shader FrontFadeShaderOld
    {
        get
        {
            return m_FrontFadeShaderOld;
        }
    }

    [SerializeField]
    Shader m_FrontFadeShader;
    public Shader FrontFadeShader
    {
        get
        {
            return m_FrontFadeShader;
        }
    }

    /// <summary>
    /// Matches by shader name rather than reference and returns the first pair found, or null when
    /// no pair matches.
    /// </summary>
    private Shader GetMonoShader(Shader baseShader)
    {
        for (int i = 0; i < m_ShaderList.Count; i++)
        {
            if (m_ShaderList[i].m_BaseShader.name != baseShader.name)
            {
                continue;
            }
            return m_ShaderList[i].m_MonoShader;
        }

        return null;
    }
    /// <summary>
    /// Reverse of GetMonoShader, matching the mono side of each pair by name.
    /// </summary>
    private Shader GetDefaultShader(Shader monoShader)
    {
        for (int i = 0; i < m_ShaderList.Count; i++)
        {
            if (m_ShaderList[i].m_MonoShader.name != monoShader.name)
            {
                continue;
            }
            return m_ShaderList[i].m_BaseShader;
        }

        return null;
    }

    public void SetMonoShader(Material setMat, Shader defaultShader, BattleDefine.SHADER_TYPE shaderType, GameObject gameObj = null)
    {
        switch (shaderType)
        {
        case BattleDefine.SHADER_TYPE.NORMAL:

            if (defaultShader != null)
            {
                setMat.shader = defaultShader;
            }
            else
            {
                Shader dShader = SQ_BattleCtrl.Instance.ShaderManager.GetDefaultShader(setMat.shader);
                if (dShader != null)
                {
                    setMat.shader = dShader;
                }

            }
            break;

        case BattleDefine.SHADER_TYPE.MONOCHROME:

            // Without an explicit default the current shader is treated as the base. A material
            // already switched to a mono shader finds no pair unless that shader is also listed as
            // a base, and is then left unchanged.
            if (defaultShader == null)
            {
                defaultShader = setMat.shader;
            }

            Shader mShader = SQ_BattleCtrl.Instance.ShaderManager.GetMonoShader(defaultShader);
            if (mShader != null)
            {
                setMat.shader = mShader;
            }
            break;
        }
    }
}
