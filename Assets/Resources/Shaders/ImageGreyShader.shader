Shader "UI/ImageGreyShader"
{
}
