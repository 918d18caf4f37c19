<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/*">
    <html>
      <head>
        <title>分部分项工程量清单</title>
      </head>
      <body>
        <h2>分部分项工程量清单</h2>
        <p><xsl:value-of select="//单项工程名称"/>　<xsl:value-of select="//单位工程名称"/></p>
        <table border="1">
          <tr><th>项目编码</th><th>项目名称</th><th>计量单位</th><th>工程量</th></tr>
          <xsl:for-each select="//清单项目">
            <tr><td><xsl:value-of select="@编码"/></td><td><xsl:value-of select="@名称"/></td><td><xsl:value-of select="@单位"/></td><td><xsl:value-of select="@工程量"/></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
